/*
 * Runs the resolve-type commands against a native portfolio executer and shows their report
 * results. ResolveCmdBase.Do chains boolean steps, and run_executer fetches the executer through
 * the subclass's get_executer and passes it to a progress callback such as load_data or calculate.
 * OptimizeCmd supplies the host's optimizer as that executer. The report commands hand filled
 * results to the engine's ShowReport, and their UpdateState enables them only while results can be
 * obtained.
 */
using System;
using System.Windows.Forms;

namespace PortfolioManagerAdapter.portfolio.commands
{
    internal abstract partial class ResolveCmdBase
    {
        /// <summary>
        /// Any step may stop the resolve: the preparation, the verification, loading the data of the
        /// executer behind the progress window, the step after loading and the calculation. Then the
        /// results change and the report is shown.
        /// </summary>
        public override unsafe void Do()
        {
            // Because of short-circuiting, verify_old runs only after a successful preparation,
            // and a failure in either returns before any resolve parameters are applied.
            if (!pre_prepare_resolve_action() || !verify_old())
                return;
            host.ApplyResolveParams();
            // Each step runs only if the previous one returned true. For OptimizeCmd,
            // show_calc_progress fetches the executer a second time and runs calculate on it.
            if (!run_executer(load_data) || !post_loading_data_action() || !show_calc_progress())
                return;
            finish_resolve();
            show_report();
        }

        /// <summary>
        /// The data argument is dropped and the call forwarded to the single-argument DoCmdID;
        /// being sealed, subclasses can only override that overload.
        /// </summary>
        public sealed override void DoCmdID(int cmdID, object _data)
        {
            DoCmdID(cmdID);
        }

        /// <summary>
        /// Enabled in its mode when an enabled strategy has ready signals and tradeable symbols.
        /// </summary>
        public override bool UpdateState()
        {
            bool old_state = m_enabled;
            // Resetting first means a mode mismatch, or no active strategies, leaves the command
            // disabled.
            m_enabled = false;
            if (m_valid_mode == host.Environment.CurrentMode)
            {
                foreach (SStrategyState state in get_active_strategies().Values)
                {
                    // One ready strategy is enough to enable the command.
                    m_enabled |= state.is_ready();
                }
            }
            // Reports a change only when the enabled state flipped, e.g. false to true.
            return old_state != m_enabled;
        }

        protected unsafe bool run_executer(show_progress_dlg_impl _show_progress)
        {
            IPortfolioExecuterPtr executer;
            get_executer(&executer);
            // The executer is a local, so the callback may use the pointer only during this call.
            return _show_progress((IUnknownPtr*)&executer);
        }

        protected unsafe bool calculate(IUnknownPtr* _executer)
        {
            // The executer's Resolve result becomes the step's result, so false stops Do before
            // finish_resolve.
            return Module1.GetPortfolioExecuter((IPortfolioExecuterPtr*)_executer)->Resolve();
        }

        private unsafe bool load_data(IUnknownPtr* _executer)
        {
            NativeRef loader;
            host.get_DataLoader(&loader);
            // The smart pointer is read as a raw IUnknown pointer, which is what LoadData takes.
            return Module1.GetLoadingDataControl((IPortfolioLoadingDataControlPtr*)&loader)->LoadData(*(IUnknown**)_executer);
        }
    }

    internal partial class AutoTradeCmd
    {
        private bool user_confirmation()
        {
            // Any answer other than Yes counts as a refusal.
            return DialogResult.Yes == ProductPathInfo.ProductPathInfo.MessageBox("Do you really want to start automated trading?",
                                                                                   MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }
    }

    internal partial class OptimizeCmd
    {
        protected override unsafe IPortfolioExecuterPtr* get_executer(IPortfolioExecuterPtr* _executer)
        {
            return (IPortfolioExecuterPtr*)host.get_Optimizer((NativeRef*)_executer);
        }

        protected override unsafe bool show_calc_progress()
        {
            return run_executer(calculate);
        }

        /// <summary>
        /// The host's optimization dialog for the optimizer; m_MR keeps whether it ended with OK.
        /// </summary>
        public unsafe void DoModal()
        {
            IPortfolioExecuterPtr executer;
            get_executer(&executer);
            NativeRef opt_mngr;
            host.get_RawOptimizeManager(&opt_mngr);
            // m_MR holds what ShowOptimizeDialog returns for the optimizer and the host's optimize
            // manager.
            m_MR = Module1.ShowOptimizeDialog((IUnknownPtr*)&executer, (IUnknownPtr*)&opt_mngr);
        }
    }

    internal abstract partial class ShowReportBaseCmd
    {
        public override unsafe void Do()
        {
            PerformanceReportResults report;
            // A null return means no results, so nothing is shown.
            if (null != results(&report))
            {
                IPortfolioManagerPtr engine;
                PortfolioManager.get_engine(&engine)->ShowReport(&report);
            }
        }

        /// <summary>
        /// Enabled while there are results to show.
        /// </summary>
        public override unsafe bool UpdateState()
        {
            bool old_state = m_enabled;
            PerformanceReportResults report;
            // The filled report is discarded; results is called only to test whether results
            // exist.
            m_enabled = null != results(&report);
            return old_state != m_enabled;
        }

        protected static unsafe PerformanceReportResults* executer_results(IPortfolioExecuterPtr* _executer, PerformanceReportResults* _result)
        {
            // Returning null when GetReportResults fails is how Do and UpdateState learn there is
            // nothing to show.
            return Module1.GetPortfolioExecuter(_executer)->GetReportResults(_result) ? _result : null;
        }
    }

    internal abstract partial class ShowOptimizationReportBaseCmd
    {
        public override unsafe void Do()
        {
            OptimizationReportResults report;
            if (null != results(&report))
            {
                IPortfolioManagerPtr engine;
                PortfolioManager.get_engine(&engine)->ShowReport(&report);
            }
        }

        /// <summary>
        /// Enabled while there are results to show.
        /// </summary>
        public override unsafe bool UpdateState()
        {
            bool old_state = m_enabled;
            OptimizationReportResults report;
            m_enabled = null != results(&report);
            return old_state != m_enabled;
        }

        /// <summary>
        /// The host hands out no optimizer while it has no results.
        /// </summary>
        protected static unsafe OptimizationReportResults* optimizer_results(IOptimizerPtr* _optimizer, OptimizationReportResults* _result)
        {
            if (!Module1.HasOptimizer(_optimizer))
                return null;
            // The return value of GetReportResults is ignored, so whenever an optimizer exists the
            // buffer is returned as a result.
            Module1.GetOptimizer(_optimizer)->GetReportResults(_result);
            return _result;
        }
    }
}
