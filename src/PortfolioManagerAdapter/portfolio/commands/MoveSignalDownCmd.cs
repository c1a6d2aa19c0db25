/*
 * Moves the selected signal down, which is allowed only when it is not the strategy's last signal.
 */
using System.Diagnostics;

using PowerLanguage;
using PMAdapterInterface;

namespace PortfolioManagerAdapter.portfolio.commands
{
  internal class MoveSignalDownCmd : MoveSignalBaseCmd
  {
    public MoveSignalDownCmd(PortfolioManagerHost _host) : base(_host)
    {
    }

    #region MoveSignalBaseCmd
    protected sealed override eMoveDirection direction()
    {
      return eMoveDirection.move_down;
    }
    protected sealed override bool check_selection()
    {
      SignalIdOwned signal = m_environment.CurrentSignals[0];
      Debug.Assert(signal.Id.HasValue);//Id is not null! MoveSignalBaseCmd.UpdateState() checked it

      // With 4 signals, Id 2 passes because 4 > 3, while Id 3 fails because 4 > 4 is false.
      return (host.Strategies[signal.StrategyID].Signals.Count > (signal.Id + 1));//is last signal?
    }
    #endregion//MoveSignalBaseCmd
  }
}
