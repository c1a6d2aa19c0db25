using PowerLanguage;
using PMAdapterInterface;
using PMAdapterInterface.portfolio;

namespace PortfolioManagerAdapter.portfolio.commands
{
  /// <summary>
  /// implements command to remove signal from portfolio by means of Portfolio Maestro Menu item
  /// </summary>
  internal partial class RemovePMMSignalCmd : PMMSignalCmdBase
  {
    public RemovePMMSignalCmd(PortfolioManagerHost _host) : base(_host)
    {
    }

    public override void Do(object _data)
    {
      this.Do();
    }

    public override void DoCmdID(int cmdID)
    {
      Do();
    }
  }
}
