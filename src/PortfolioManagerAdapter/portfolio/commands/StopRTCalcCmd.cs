using System;

using PowerLanguage;
using PMAdapterInterface;
using PMAdapterInterface.environment;
using PortfolioCommon;

namespace PortfolioManagerAdapter.portfolio.commands
{
  sealed class StopRTCalcCmd : BaseCommand
  {
    public StopRTCalcCmd(PortfolioManagerHost _host) : base(_host)
    {
      bool excHappened = true;
      try
      {
        m_enabled = true;//always
        AddChangeCategory(ChangesCategory.rt_calculator);
        excHappened = false;
      }
      finally
      {
        if (excHappened) Dispose(true);
      }
    }

    /// <summary>
    /// Enabled is fixed at true by the constructor, so the state never changes.
    /// </summary>
    public sealed override bool UpdateState()
    {
      return false;
    }

    /// <summary>
    /// Logs the stop and deactivates: in active trading behind the progress dialog, otherwise directly
    /// with a new child command id.
    /// </summary>
    public sealed override void Do(int cmdID, object ctx)
    {
      Action do_deactivate = new DeactivateRTPortfolioThunk(cmdID, host, ctx).Do;
      // In active trading the thunk deactivates behind the progress dialog; otherwise the
      // DeactivateRTPortfolio call below does.
      if (PMAdapterInterface.environment.Mode.ACTIVE_TRADING == host.Environment.CurrentMode)
      {
        new PortfolioCommon.StopATProgress(do_deactivate).Show(host.Environment);
      }
      BugSlayerClientNET.BSClientNET.WriteTALog("Co", new talog_trading_packer.StopATRTPortfolio(cmdID));
      int total_deactivate_cmd_id = BugSlayerClientNET.IDSGeneratorNet.nextCmdID();
      BugSlayerClientNET.BSClientNET.WriteTALogCommandGenerateCommand(cmdID, total_deactivate_cmd_id);
      if (PMAdapterInterface.environment.Mode.ACTIVE_TRADING != host.Environment.CurrentMode)
        m_host.DeactivateRTPortfolio(total_deactivate_cmd_id, ctx);
      host.Environment.EventsGenerators.GetGenerator(PMAdapterInterface.environment.EventsID.TRUE_DEACTIVATE_AT)
                                        .Generate(null);
    }

    public sealed override void Do()
    {
      DoCmdID(BugSlayerClientNET.IDSGeneratorNet.nextCmdID());
    }

    public sealed override void DoCmdID(int cmdID, object _data)
    {
      Do(cmdID, _data);
    }

    public sealed override void DoCmdID(int cmdID)
    {
      Do(cmdID, null);
    }
  }//class
}//namespace
