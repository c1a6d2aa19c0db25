/*
 * A command that is enabled from construction rather than through any change category. Do(object)
 * and DoCmdID(int) ignore their arguments and run the parameterless Do, while DoCmdID(int, object)
 * throws NotImplementedException.
 */
using System;

namespace PortfolioManagerAdapter.portfolio.commands
{ 
	//---------------------------------------------------------------------------
	internal partial class AddSignalsCmd : BaseCommand
	{
		public AddSignalsCmd(PortfolioManagerHost _host)
			: base(_host)
		{
            try
            {
                m_enabled = true;
            }
            catch
            {
                this.Dispose(true);
                throw;
            }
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
