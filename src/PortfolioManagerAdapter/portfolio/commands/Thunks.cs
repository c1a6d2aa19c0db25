namespace PortfolioManagerAdapter.portfolio.commands
{
    /// <summary>
    /// Binds a deactivation to its command id and context, so that it can run as an Action behind
    /// the progress window.
    /// </summary>
    internal class DeactivateRTPortfolioThunk
    {
        private int m_cmdID;
        private PortfolioManagerHost m_host;
        private object m_ctx;

        public DeactivateRTPortfolioThunk(int cmdID, PortfolioManagerHost _host, object ctx)
        {
            m_cmdID = cmdID;
            m_host = _host;
            m_ctx = ctx;
        }

        public void Do()
        {
            m_host.DeactivateRTPortfolio(m_cmdID, m_ctx);
        }
    }

    internal class StopATAferHibernateThunk
    {
        private int m_cmdID;
        private PortfolioManagerHost m_host;
        private object m_ctx;

        public StopATAferHibernateThunk(int cmdID, PortfolioManagerHost _host, object ctx)
        {
            m_cmdID = cmdID;
            m_host = _host;
            m_ctx = ctx;
        }

        public void Do()
        {
            m_host.StopATAferHibernate(m_cmdID, m_ctx);
        }
    }
}
