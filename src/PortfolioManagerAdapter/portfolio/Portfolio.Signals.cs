using System;

namespace PortfolioManagerAdapter.portfolio
{
    public partial class PortfolioManager
    {
        public sealed override String PMMSignal
        {
            get { return m_pmm_signal; }
        }

        Boolean PortfolioManagerHost.PMMSignalReady
        {
            get { return !String.IsNullOrEmpty(m_pmm_signal); }
        }

        unsafe NativeRef* PortfolioManagerHost.get_RawStrategyManager(NativeRef* result)
        {
            throw new NotImplementedException();
        }
    }
}
