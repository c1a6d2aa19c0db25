using System;
using PMAdapterInterface.portfolio;

namespace PortfolioManagerAdapter.portfolio.details
{
    /// <summary>
    /// Automated-trading and real-time state of the portfolio.
    /// </summary>
    class PortfolioATRTImpl : IPortfolioAT, IDisposable
    {
        private unsafe ITS_Portfolio.IPortfolioATExecuter* m_executer;

        /// <summary>
        /// After a successful resolve the engine runs the portfolio; this takes its
        /// automated-trading executer anew.
        /// </summary>
        public unsafe void Update()
        {
            IPortfolioManagerPtr engine;
            IPortfolioATExecuterPtr executer;
            PortfolioManager.get_engine(&engine)->GetATExecuter(&executer);
            m_executer = Module1.GetATExecuter(&executer);
        }

        public unsafe void Dispose()
        {
            m_executer = null;
        }
    }
}
