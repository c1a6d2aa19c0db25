/*
 * Wraps a PortfolioManagerHostEx so callers can reach the host and the native portfolio manager
 * implementation through it. Only subclasses can construct it, since the constructor is protected.
 * Dispose() nulls the stored host. After that, both accessors throw ObjectDisposedException
 * instead of handing out a released host or pointer.
 */
using PMAdapterInterface.portfolio;

namespace PortfolioManagerAdapter.portfolio
{
    internal class PortfolioManagerClient : System.IDisposable
    {
        PortfolioManagerHostEx m_pm_host = null;
        protected PortfolioManagerClient(PortfolioManagerHostEx _pm_host)
        {
            m_pm_host = _pm_host;
        }

        private void release_host()
        {
            m_pm_host = null;
        }

        /// <summary>
        /// Returns the raw unmanaged pointer that the host's Implementator() supplies. The field is
        /// first copied to a local, so the null check and the call see the same host reference.
        /// </summary>
        public unsafe PortfolioManagerAdapter.portfolio.details.PortfolioManagerImpl* portfolio_manager
        {
            get
            {
                PortfolioManagerHostEx pm_host = m_pm_host;
                if (pm_host == null)
                {
                    throw new System.ObjectDisposedException("");
                }
                return pm_host.Implementator();
            }
        }

        public PortfolioManagerHostEx host
        {
            get
            {
                PortfolioManagerHostEx pm_host = m_pm_host;
                if (pm_host == null)
                {
                    throw new System.ObjectDisposedException("");
                }
                return pm_host;
            }
        }

        /// <summary>
        /// When disposing is false, nothing is released, so only Dispose() actually drops the host.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                release_host();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
