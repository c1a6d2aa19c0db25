using System;

namespace PortfolioManagerAdapter.portfolio
{
    public partial class PortfolioManager
    {
        /// <summary>
        /// The host's calculation engine. It is one object for the process, so each use asks for it.
        /// </summary>
        internal static unsafe ITS_Portfolio.IPortfolioManager* get_engine(IPortfolioManagerPtr* _engine)
        {
            Module1.CreateInstance(_engine, null, null, 0);
            return Module1.GetPortfolioManager(_engine);
        }

        unsafe NativeRef* PortfolioManagerHost.get_DataLoader(NativeRef* result)
        {
            IPortfolioManagerPtr engine;
            get_engine(&engine)->GetDataLoader((IPortfolioLoadingDataControlPtr*)result);
            return result;
        }

        unsafe NativeRef* PortfolioManagerHost.get_BackTester(NativeRef* result)
        {
            IPortfolioManagerPtr engine;
            get_engine(&engine)->GetBackTester((IPortfolioExecuterPtr*)result);
            return result;
        }

        /// <summary>
        /// The executer of the optimizer that runs a new optimization.
        /// </summary>
        unsafe NativeRef* PortfolioManagerHost.get_Optimizer(NativeRef* result)
        {
            IPortfolioManagerPtr engine;
            get_engine(&engine)->GetOptimizer((IPortfolioExecuterPtr*)result);
            return result;
        }

        /// <summary>
        /// This and the two below leave the slot empty while that optimizer has no results.
        /// </summary>
        unsafe NativeRef* PortfolioManagerHost.get_CurrentOptimizer(NativeRef* result)
        {
            IPortfolioManagerPtr engine;
            get_engine(&engine)->GetCurrentOptimizer((IOptimizerPtr*)result);
            return result;
        }

        unsafe NativeRef* PortfolioManagerHost.get_WFOOptimizer(NativeRef* result)
        {
            IPortfolioManagerPtr engine;
            get_engine(&engine)->GetWFOOptimizer((IOptimizerPtr*)result);
            return result;
        }

        unsafe NativeRef* PortfolioManagerHost.get_ClassicOptimizer(NativeRef* result)
        {
            IPortfolioManagerPtr engine;
            get_engine(&engine)->GetClassicOptimizer((IOptimizerPtr*)result);
            return result;
        }

        unsafe NativeRef* PortfolioManagerHost.get_RawOptimizeManager(NativeRef* result)
        {
            IPortfolioExecuterPtr optimizer;
            ((PortfolioManagerHost)this).get_Optimizer((NativeRef*)&optimizer);
            Module1.QueryInterface((IOptimizeManagerPtr*)result, (IUnknown*)Module1.GetPortfolioExecuter(&optimizer));
            return result;
        }

        unsafe NativeRef* PortfolioManagerHost.this[NativeRef* result]
        {
            get
            {
                IPortfolioManagerPtr engine;
                get_engine(&engine)->GetRTBackTester((IPortfolioExecuterPtr*)result);
                return result;
            }
        }

        unsafe void PortfolioManagerHost.PrepareAT(int cmdID, Boolean _switch_at_on)
        {
            IPortfolioManagerPtr engine;
            get_engine(&engine)->PrepareAT(cmdID, _switch_at_on);
        }

        /// <summary>
        /// A new real-time run may be deactivated again; the outcome goes to OnResolved.
        /// </summary>
        unsafe Boolean PortfolioManagerHost.ActivateRTPortfolio()
        {
            IPortfolioManagerPtr engine;
            Boolean success = get_engine(&engine)->ActivateRT();
            m_deactivating_AT_in_progress = false;
            OnResolved(success);
            return success;
        }

        /// <summary>
        /// Deactivates once: it stays done until real time is activated again, so a later stop
        /// changes nothing.
        /// </summary>
        unsafe void PortfolioManagerHost.DeactivateRTPortfolio(int cmdID, Object ctx)
        {
            if (m_deactivating_AT_in_progress)
                return;
            m_deactivating_AT_in_progress = true;
            IPortfolioManagerPtr engine;
            get_engine(&engine)->DeactivateRT(cmdID, ctx);
        }

        /// <summary>
        /// The engine ends the hibernation first, then trading is deactivated as by a stop.
        /// </summary>
        unsafe void PortfolioManagerHost.StopATAferHibernate(int cmdID, Object ctx)
        {
            IPortfolioManagerPtr engine;
            get_engine(&engine)->StopATAfterHibernate(cmdID);
            ((PortfolioManagerHost)this).DeactivateRTPortfolio(cmdID, ctx);
        }
    }
}
