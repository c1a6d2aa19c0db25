/*
 * Commands that run and present portfolio calculations. The back-test, real-time, auto-trade and
 * optimization commands plug into the ResolveCmdBase template by supplying a report command id, an
 * executer and pre- and post-step hooks. The Show*Report commands fetch results from a host
 * executer or optimizer through abstract results overrides. The real-time and auto-trade commands
 * build on the back-test class, each adding steps before or after the inherited ones. Several
 * commands snapshot host.SerializeState before an action and fire a change for every strategy only
 * when the serialized state differs afterwards. The two progress commands raise a show-progress
 * event, each with its own fixed mode.
 */
using System;
using ProductPathInfo;

using PMAdapterInterface;
using PMAdapterInterface.environment;
using PMAdapterInterface.commands;
using PMAdapterInterface.portfolio;

using BugSlayerClientNET;
using PortfolioCommon;


namespace PortfolioManagerAdapter.portfolio.commands
{
    /*===============================================================================================*/
    internal class BackTestCmd : ResolveCmdBase
    {
        #region Constructor
        public BackTestCmd( PortfolioManagerHost _host ) 
            :base( _host )
        { }
        #endregion

        #region ResolveCmdBase
        protected override CommandID get_report_id_command()
        {
            return CommandID.ReportPerformanceHistory;
        }

        /// <summary>
        /// The caller's buffer is passed to host.get_BackTester, which fills it, and the pointer it
        /// returns is reinterpreted as an executer pointer, so the caller's storage must outlive
        /// any use of the result.
        /// </summary>
        protected override unsafe IPortfolioExecuterPtr* get_executer( IPortfolioExecuterPtr* _executer )
        {
            return (IPortfolioExecuterPtr*)host.get_BackTester( (NativeRef*)_executer );
        }

        protected override unsafe bool show_calc_progress()
        {
            // Runs the executer with the inherited calculate routine, and its success flag becomes
            // this hook's result.
            return run_executer( calculate );
        }

        protected override bool post_loading_data_action()
        {
            return true;
        }
        #endregion
    }

    /*===============================================================================================*/
    internal class RTBackTestCmd : BackTestCmd
    {
        #region Constructor
        public RTBackTestCmd( PortfolioManagerHost _host )
            :base(_host)
        { }
        #endregion

        #region ResolveCmdBase
        protected override CommandID get_report_id_command()
        {
            return CommandID.ReportPerformanceRealTime;
        }

        protected override bool show_calc_progress()
        {
            // The inherited back-test run comes first, and a failure there returns false before
            // the real-time portfolio is activated.
            if( !base.show_calc_progress() )
                return false;

            if( !host.ActivateRTPortfolio() )
                return false;

            // base.get_report_id_command() resolves to BackTestCmd's id, so the report refreshed
            // here is ReportPerformanceHistory, not the ReportPerformanceRealTime id that this
            // class returns.
            PortfolioCommon.BaseCommand report = host.Commands.GetCommand( base.get_report_id_command() ) 
                                                 as PortfolioCommon.BaseCommand;
            report.Refresh();
            return true;
        }

        /// <summary>
        /// Replaces the inherited completion steps with a single results-change notification.
        /// </summary>
        protected override void finish_resolve()
        {
            fire_results_change();
        }
        #endregion
    }

    /*===============================================================================================*/
    internal partial class AutoTradeCmd : RTBackTestCmd
    {
        private PortfolioManagerHost m_manager;

        #region Constructor
        public AutoTradeCmd( PortfolioManagerHost _host )
            :base(_host)
        {
            m_manager = _host;
        }
        #endregion

        #region ResolveCmdBase
        /// <summary>
        /// Runs before the inherited resolve steps; declining the confirmation returns false
        /// without generating an id or preparing auto trade.
        /// </summary>
        protected override bool pre_prepare_resolve_action()
        {
            if( !user_confirmation() )
                return false;

            // The fresh sync id ties the log entry to the PrepareAT call: the same value goes to
            // both, and the log entry also records this command's own m_cmdID.
            int  cmdSyncId = IDSGeneratorNet.nextCmdID();

            BSClientNET.WriteTALogCommandGenerateCommand( m_cmdID, cmdSyncId );
            host.PrepareAT( cmdSyncId, true );

            return true;
        }

        /// <summary>
        /// Behaves the same as RTBackTestCmd.finish_resolve.
        /// </summary>
        protected override void finish_resolve()
        {
            fire_results_change();
        }
        #endregion
    }

    /*===============================================================================================*/
    internal partial class OptimizeCmd : ResolveCmdBase, PortfolioCommon.IModalDlgActivator
    {
        /// <summary>
        /// Decides both the result of post_loading_data_action and whether the strategy-change
        /// notification fires after the dialog; it starts false.
        /// </summary>
        private bool m_MR = false;
        #region Constructor
        public OptimizeCmd( PortfolioManagerHost _host )
            : base( _host )
        { }
        #endregion

        #region ResolveCmdBase
        protected override CommandID get_report_id_command()
        {
            return CommandID.ReportOptimization;
        }

        protected override bool post_loading_data_action()
        {
            // Snapshot of the serialized host state taken before the modal dialog, so that changes
            // made while the dialog is open can be detected afterwards.
            var before = new PortfolioCommon.ObjectsThroughSerializeComparator( host.SerializeState );

            PortfolioCommon.ModalDlgShower.Show( this );

            // The change is fired for every strategy only when m_MR is true and the serialized
            // state differs from the snapshot; with m_MR false the method returns false even if
            // the state changed.
            if( m_MR && before.IsChanged( host.SerializeState ) )
                fire_for_each_strategy_change();

            return m_MR;
        }
        #endregion

        #region private member
        private void fire_for_each_strategy_change()
        {
            host.StrategyColl.FireChangeForAll( host.Environment );
        }
        #endregion
    }

    /*===============================================================================================*/
    internal abstract partial class ShowReportBaseCmd : BaseCommand
    {
        #region constructor
        public ShowReportBaseCmd( PortfolioManagerHost _host )
            : base( _host )
        {
            // If AddChangeCategory throws, the finally block disposes the half-built command
            // before the exception leaves the constructor; on success result_obtained is set and
            // nothing is released.
            bool result_obtained = false;
            try
            {
                AddChangeCategory( ChangesCategory.CC_REPORTS );
                result_obtained = true;
            }
            finally
            {
                if( !result_obtained )
                    Dispose( true );
            }
        }
        #endregion
        #region IBaseCommand
        /// <summary>
        /// The payload here and the command id in the next overload are ignored, and both forward
        /// to the parameterless Do.
        /// </summary>
        public override void Do( object _data )
        {
            Do();
        }
        public override void DoCmdID(int cmdID)
        {
            Do();
        }

        /// <summary>
        /// Runs UpdateState again on every read, so the value reflects the current state rather
        /// than the last cached m_enabled.
        /// </summary>
        public override bool Enabled { get { UpdateState(); return m_enabled; } }
        #endregion

        #region virtual members
        /// <summary>
        /// Each subclass fills _result from its own executer and returns the resulting pointer.
        /// </summary>
        protected abstract unsafe PerformanceReportResults* results( PerformanceReportResults* _result );
        #endregion    
    }

    internal class ShowPerfomanceReportH : ShowReportBaseCmd
    {
        public ShowPerfomanceReportH( PortfolioManagerHost _host )
            : base( _host )
        { }

        protected override unsafe PerformanceReportResults* results( PerformanceReportResults* _result )
        {
            // Uninitialised stack slot that host.get_BackTester writes the executer into; its
            // address is valid only while this method runs.
            IPortfolioExecuterPtr back_tester;
            return executer_results( (IPortfolioExecuterPtr*)host.get_BackTester( (NativeRef*)&back_tester ), _result );
        }
    }

    internal class ShowPerfomanceReportRT : ShowReportBaseCmd
    {
        public ShowPerfomanceReportRT( PortfolioManagerHost _host )
            : base( _host )
        {
        }

        protected override unsafe PerformanceReportResults* results( PerformanceReportResults* _result )
        {
            IPortfolioExecuterPtr rt_back_tester;
            // Obtains the executer through the host's NativeRef* indexer instead of
            // get_BackTester, writing into the local slot in the same way.
            return executer_results( (IPortfolioExecuterPtr*)host[ (NativeRef*)&rt_back_tester ], _result );
        }
    }

    //.............................................................................................
    internal class ShowPerfomanceReportCmd : AggCommand
    {
        public ShowPerfomanceReportCmd( PortfolioManagerHost _host )
            : base( _host.Environment )
        {
            // Both child commands are added under this guard, and if constructing or adding either
            // one throws, the aggregate disposes itself before the exception propagates.
            bool result_obtained = false;
            try
            {
                this.AddCmd( new ShowPerfomanceReportH( _host ) );
                this.AddCmd( new ShowPerfomanceReportRT( _host ) );
                result_obtained = true;
            }
            finally
            {
                if( !result_obtained )
                    this.Dispose();
            }
        }
    }

    /*===============================================================================================*/
    internal abstract partial class ShowOptimizationReportBaseCmd : BaseCommand
    {
        #region constructor
        public ShowOptimizationReportBaseCmd( PortfolioManagerHost _host )
            : base( _host )
        {
            // Uses the same construct-or-dispose guard as ShowReportBaseCmd.
            bool result_obtained = false;
            try
            {
                AddChangeCategory( ChangesCategory.CC_REPORTS );
                result_obtained = true;
            }
            finally
            {
                if( !result_obtained )
                    Dispose( true );
            }
        }
        #endregion
        #region IBaseCommand
        public override void Do( object _data )
        {
            Do();
        }

        public override void DoCmdID(int cmdID)
        {
            Do();
        }
        #endregion

        #region virtual members
        protected abstract unsafe OptimizationReportResults* results( OptimizationReportResults* _result );
        #endregion
    }

    #region ShowOptimizationReportCmd
    internal class ShowOptimizationReportCmd : ShowOptimizationReportBaseCmd
    {
        #region constructor
        public ShowOptimizationReportCmd( PortfolioManagerHost _host )
            : base( _host )
        { }

        protected override unsafe OptimizationReportResults* results( OptimizationReportResults* _result )
        {
            IOptimizerPtr optimizer;
            // Results come from the host's current optimizer; the classic and WFO commands below
            // differ only in the host getter they call.
            return optimizer_results( (IOptimizerPtr*)host.get_CurrentOptimizer( (NativeRef*)&optimizer ), _result );
        }
        #endregion

        #region IBaseCommand
        /// <summary>
        /// Wraps the inherited Do: it snapshots the serialized state, runs the command, fires a
        /// change for every strategy only if the state differs, then raises ID_REPORTS_OPTIMIZE
        /// with no payload.
        /// </summary>
        public override void Do()
        {
            var before = new PortfolioCommon.ObjectsThroughSerializeComparator( host.SerializeState );

            base.Do();

            if( before.IsChanged( host.SerializeState ) )
                host.StrategyColl.FireChangeForAll( host.Environment );

            // Raised whether or not the state changed.
            host.Environment.EventsGenerators.GetGenerator( EventsID.ID_REPORTS_OPTIMIZE )
                                             .GenerateAsync( null );
        }

        public override bool Enabled { get { UpdateState(); return m_enabled; } }
        #endregion
    }
    #endregion //ShowOptimizationReportCmd

    internal class ShowClassicOptimizationReportCmd : ShowOptimizationReportBaseCmd
    {
        public ShowClassicOptimizationReportCmd( PortfolioManagerHost _host )
            : base( _host )
        { }

        protected override unsafe OptimizationReportResults* results( OptimizationReportResults* _result )
        {
            IOptimizerPtr optimizer;
            return optimizer_results( (IOptimizerPtr*)host.get_ClassicOptimizer( (NativeRef*)&optimizer ), _result );
        }
    }

    #region ShowWFOOptimizationReportCmd
    internal class ShowWFOOptimizationReportCmd : ShowOptimizationReportBaseCmd
    {
        #region constructor
        public ShowWFOOptimizationReportCmd( PortfolioManagerHost _host )
            : base( _host )
        { }

        protected override unsafe OptimizationReportResults* results( OptimizationReportResults* _result )
        {
            IOptimizerPtr optimizer;
            return optimizer_results( (IOptimizerPtr*)host.get_WFOOptimizer( (NativeRef*)&optimizer ), _result );
        }

        #endregion
        #region IBaseCommand
        /// <summary>
        /// Same sequence as ShowOptimizationReportCmd.Do, with results taken from the WFO
        /// optimizer.
        /// </summary>
        public override void Do()
        {
            var before = new PortfolioCommon.ObjectsThroughSerializeComparator( host.SerializeState );

            base.Do();

            if( before.IsChanged( host.SerializeState ) )
                host.StrategyColl.FireChangeForAll( host.Environment );

            host.Environment.EventsGenerators.GetGenerator( EventsID.ID_REPORTS_OPTIMIZE )
                                             .GenerateAsync( null );
        }
        #endregion
    }
    #endregion
    /*===============================================================================================*/
    #region MostWanetBaseCmd
    internal class ShowRTProgressCmd : BaseCommand
    {
        #region Constructor
        public ShowRTProgressCmd( PortfolioManagerHost _host )
            : base( _host )
        {
            bool ok_obtained = false;
            try
            {
                // Starts enabled; the guard disposes the command if this block throws.
                m_enabled = true;
                ok_obtained = true;
            }
            finally
            {
                if( !ok_obtained )
                    Dispose( true );
            }
        }
        #endregion

        #region IBaseCommand members
        public override void Do( object _data )
        {
            Do();
        }

        public override void Do()
        {
            // Raises the show-progress event through Generate with EM_ATPreparation as its
            // argument; ShowATProgressCmd overrides this to pass EM_ATHibernated instead.
            host.Environment.EventsGenerators.GetGenerator( EventsID.ID_CMD_SHOW_PROGRESS ).Generate( Mode.EM_ATPreparation );
        }

        public override void DoCmdID( int cmdID )
        {
            Do();
        }
        #endregion
    }

    internal class ShowATProgressCmd : ShowRTProgressCmd
    {
        #region Constructor
        public ShowATProgressCmd( PortfolioManagerHost _host )
            : base( _host )
        {
            bool ok_obtained = false;
            try
            {
                // Repeats the enabling step of the base constructor, which has already run by this
                // point.
                m_enabled = true;
                ok_obtained = true;
            }
            finally
            {
                if( !ok_obtained )
                    Dispose( true );
            }
        }
        #endregion

        #region IBaseCommand members
        public override void Do( object _data )
        {
            Do();
        }

        public override void Do()
        {
            host.Environment.EventsGenerators.GetGenerator( EventsID.ID_CMD_SHOW_PROGRESS ).Generate( Mode.EM_ATHibernated );
        }

        public override void DoCmdID( int cmdID )
        {
            Do();
        }
        #endregion
    }
    #endregion
}
