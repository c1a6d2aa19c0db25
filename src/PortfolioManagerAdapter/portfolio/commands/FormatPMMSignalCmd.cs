using System;

namespace PortfolioManagerAdapter.portfolio.commands
{
    //---------------------------------------------------------------------------
    internal abstract class PMMSignalCmdBase : PortfolioManagerAdapter.portfolio.commands.BaseCommand
    {
        /// <summary>
        /// Base for signal commands: their state follows changes to the strategy collection and to
        /// positions, not to the grid selection.
        /// </summary>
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
                // If registration fails, release what the base constructor acquired before
                // rethrowing.
                Dispose(true);
                throw;
            }
        }
    }//class end

    //---------------------------------------------------------------------------
    internal partial class FormatPMMSignalCmd : PMMSignalCmdBase
    {
        /// <summary>
        /// Registers its change categories through PMMSignalCmdBase; Do and UpdateState come from
        /// the other part of this class.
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
