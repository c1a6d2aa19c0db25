/*
 * Deactivates the real-time portfolio through DeactivateRTPortfolioThunk, then raises
 * TRUE_DEACTIVATE_AT. In active trading it shows a stop progress window; otherwise it calls the
 * thunk directly. Every entry point funnels into Do(cmdID, ctx): Do() generates a new command id,
 * and DoCmdID(cmdID) passes 1 as the context.
 */
using System;

using PowerLanguage;
using PMAdapterInterface;
using PMAdapterInterface.commands;
using PMAdapterInterface.environment;
using PortfolioCommon;

namespace PortfolioManagerAdapter.portfolio.commands
{
  /// <summary>
  /// stop immediatly without showing confirmation dialog. Use it for stopping Trading Manager correctly
  /// </summary>
  sealed class StopATImmediatelyCmd : BaseCommand
  {
    public StopATImmediatelyCmd(PortfolioManagerHost _host) : base(_host)
    {
      bool excHappened = true;
      try
      {
        // Starts enabled, but the first UpdateState limits it to active trading mode.
        m_enabled = true;//always
        AddChangeCategory(ChangesCategory.rt_calculator);
        excHappened = false;
      }
      finally
      {
        if (excHappened) Dispose(true);
      }
    }

    public sealed override bool UpdateState()
    {
      bool prev_state = m_enabled;

      m_enabled = (PMAdapterInterface.environment.Mode.ACTIVE_TRADING == host.Environment.CurrentMode) ;

      return (prev_state != m_enabled);
    }

    public sealed override void Do()
    {
      DoCmdID(BugSlayerClientNET.IDSGeneratorNet.nextCmdID());
    }

    public sealed override void DoCmdID(int cmdID, object ctx)
    {
      Do(cmdID, ctx);
    }

    public sealed override void DoCmdID(int cmdID)
    {
      Do(cmdID, 1);
    }

    public sealed override void Do(int cmdID, object ctx)
    {
      // The thunk captures the id and context here, so both branches deactivate with the same
      // arguments.
      Action do_deactivate = new DeactivateRTPortfolioThunk(cmdID, host, ctx).Do;
      if (PMAdapterInterface.environment.Mode.ACTIVE_TRADING == host.Environment.CurrentMode)
      {
        new PortfolioCommon.StopATProgress(do_deactivate).Show(host.Environment);
      }
      else
      {
        do_deactivate();
      }
      // Raised after either path, once Show or the direct call has returned.
      host.Environment.EventsGenerators.GetGenerator(PMAdapterInterface.environment.EventsID.TRUE_DEACTIVATE_AT)
                                        .Generate(null);
    }
  }//class
}//namespace
