using System;

namespace PortfolioManagerAdapter.portfolio
{
    public partial class PortfolioManager
    {
        unsafe NativeRef* PortfolioManagerHost.get_DataLoader(NativeRef* result)
        {
            throw new NotImplementedException();
        }

        unsafe NativeRef* PortfolioManagerHost.get_BackTester(NativeRef* result)
        {
            throw new NotImplementedException();
        }

        unsafe NativeRef* PortfolioManagerHost.get_Optimizer(NativeRef* result)
        {
            throw new NotImplementedException();
        }

        unsafe NativeRef* PortfolioManagerHost.get_CurrentOptimizer(NativeRef* result)
        {
            throw new NotImplementedException();
        }

        unsafe NativeRef* PortfolioManagerHost.get_WFOOptimizer(NativeRef* result)
        {
            throw new NotImplementedException();
        }

        unsafe NativeRef* PortfolioManagerHost.get_ClassicOptimizer(NativeRef* result)
        {
            throw new NotImplementedException();
        }

        unsafe NativeRef* PortfolioManagerHost.get_RawOptimizeManager(NativeRef* result)
        {
            throw new NotImplementedException();
        }

        unsafe NativeRef* PortfolioManagerHost.this[NativeRef* result]
        {
            get { throw new NotImplementedException(); }
        }

        void PortfolioManagerHost.PrepareAT(int cmdID, Boolean _switch_at_on)
        {
            throw new NotImplementedException();
        }

        Boolean PortfolioManagerHost.ActivateRTPortfolio()
        {
            throw new NotImplementedException();
        }

        void PortfolioManagerHost.DeactivateRTPortfolio(int cmdID, Object ctx)
        {
            throw new NotImplementedException();
        }

        void PortfolioManagerHost.StopATAferHibernate(int cmdID, Object ctx)
        {
            throw new NotImplementedException();
        }
    }
}
