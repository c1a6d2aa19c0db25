/*
 * Moves the selected signal up, which is allowed only when it is not the strategy's first signal.
 */
using System.Diagnostics;

using PowerLanguage;
using PMAdapterInterface;

namespace PortfolioManagerAdapter.portfolio.commands
{
  internal class MoveSignalUpCmd : MoveSignalBaseCmd
  {
    public MoveSignalUpCmd(PortfolioManagerHost _host) : base(_host)
    {
    }

    #region MoveSignalBaseCmd
    protected sealed override eMoveDirection direction()
    {
      return eMoveDirection.move_up;
    }
    protected sealed override bool check_selection()
    {
      SignalIdOwned signal = m_environment.CurrentSignals[0];
      Debug.Assert(signal.Id.HasValue);//Id is not null! MoveSignalBaseCmd.UpdateState() checked it
      int? signal_id = signal.Id;
      // Any Id above 0 can move up, and Id 0 is the first signal. A null Id would compare false,
      // though the base rejects it first.
      return (0 < signal_id);//is first signal?
    }
    #endregion//MoveSignalBaseCmd
  }
}
