using System;
using PMAdapterInterface.portfolio;

namespace PortfolioManagerAdapter.portfolio.details
{
    /// <summary>
    /// Automated-trading and real-time state of the portfolio.
    /// </summary>
    class PortfolioATRTImpl : IPortfolioAT, IDisposable
    {
        public void Update()
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
        }
    }
}
