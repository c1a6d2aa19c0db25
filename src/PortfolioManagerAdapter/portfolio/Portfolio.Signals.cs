using System;

namespace PortfolioManagerAdapter.portfolio
{
    public partial class PortfolioManager : HostStubs.IStrategyManagerServer
    {
        public sealed override String PMMSignal
        {
            get { return m_pmm_signal; }
        }

        Boolean PortfolioManagerHost.PMMSignalReady
        {
            get { return !String.IsNullOrEmpty(m_pmm_signal); }
        }

        /// <summary>
        /// The portfolio is the strategy manager that holds the PMM signal: the host's dialogs
        /// set it, and RemovePMMSignalCmd clears it, through this interface.
        /// </summary>
        void HostStubs.IStrategyManagerServer.SetPMMSignal(String _name)
        {
            m_pmm_signal = _name;
        }

        /// <summary>
        /// The raw strategy manager is the native portfolio: it starts with the handle of this
        /// manager, so the host's dialogs reach the portfolio as its server.
        /// </summary>
        unsafe NativeRef* PortfolioManagerHost.get_RawStrategyManager(NativeRef* result)
        {
            *(details.PortfolioManagerImpl**)result = cli_auto_ptr.PortfolioManagerImplPtr.op_PointerDereference(m_impl);
            return result;
        }
    }
}
