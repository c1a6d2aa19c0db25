/*
 * Gives the PMM signal commands one shared enabled rule. PMMSignalCmdBase registers the Collection
 * and Position change categories and copies host.PMMSignalReady into m_enabled. FormatPMMSignalCmd
 * inherits that rule and only routes its Do and DoCmdID overloads into the parameterless Do.
 */
using System;

namespace PortfolioManagerAdapter.portfolio.commands
{
    //---------------------------------------------------------------------------
    internal abstract class PMMSignalCmdBase : PortfolioManagerAdapter.portfolio.commands.BaseCommand
    {
        protected PMMSignalCmdBase(PortfolioManagerHost _host)
            : base(_host)
        {
            try
            {
                base.AddChangeCategory(PMAdapterInterface.environment.ChangesCategory.Collection);
                base.AddChangeCategory(PMAdapterInterface.environment.ChangesCategory.Position);
            }
            catch
            {
                Dispose(true);
                throw;
            }
        }

        /// <summary>
        /// The PMM signal commands are enabled while the portfolio has its PMM signal.
        /// </summary>
        public override bool UpdateState()
        {
            bool old = m_enabled;
            // The method returns true only on a change, for example false to true when the signal
            // becomes ready, and returns false on repeated calls with the same readiness.
            m_enabled = host.PMMSignalReady;
            return old != m_enabled;
        }
    }//class end

    //---------------------------------------------------------------------------
    internal partial class FormatPMMSignalCmd : PMMSignalCmdBase
    {
        /// <summary>
        /// Adds no categories of its own, because the base constructor has already registered them.
        /// </summary>
        public FormatPMMSignalCmd(PortfolioManagerHost _host)
            : base(_host)
        {
        }

        public override void Do(object _data)
        {
            Do();
        }

        public override void DoCmdID(int cmdID, object _data)
        {
            throw new NotImplementedException();
        }

        public override void DoCmdID(int cmdID)
        {
            Do();
        }
	}//class end
}//namespace end
