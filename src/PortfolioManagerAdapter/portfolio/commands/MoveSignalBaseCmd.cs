/*
 * Template for moving the one selected signal up or down within its strategy. Subclasses supply
 * the direction and a bounds check, and this base requires exactly one selected signal that has an
 * Id. Do moves the signal, then selects it at its new position so the selection follows it.
 */
using System;

using PowerLanguage;
using PMAdapterInterface;
using PMAdapterInterface.environment;
using PortfolioCommon;

namespace PortfolioManagerAdapter.portfolio.commands
{
  internal abstract class MoveSignalBaseCmd : BaseCommand
  {
    #region public
    public MoveSignalBaseCmd(PortfolioManagerHost _host) : base(_host)
    {
      bool excHappened = true;
      try
      {
        AddChangeCategory(ChangesCategory.undefined);
        AddChangeCategory(ChangesCategory.signal);

        excHappened = false;
      }
      finally
      {
        if (excHappened) Dispose(true);
      }
    }

    public override void Do(object _data)
    {
      this.Do();
    }
    public sealed override void Do()
    {
      if (!Enabled)
      {
        throw new System.InvalidOperationException("Command not enabled!");
      }
      SignalIdOwned signal = m_environment.CurrentSignals[0];
      host.StrategyColl.Get(signal.StrategyID).SignalsInner.MoveSignal((int)signal.Id
                                                                      , (int)direction());
      // The new Id is the old Id plus the direction's integer value, the same offset passed to
      // MoveSignal.
      SignalIdOwned toSelect = new SignalIdOwned(signal.StrategyID
                                                  , (int)direction() + signal.Id);

      host.Environment.CurrentSignals.SelectAsync(toSelect);
    }

    public override void DoCmdID(int cmdID)
    {
      Do();
    }

    public sealed override bool UpdateState()
    {
      bool prev_state = m_enabled;

      ICurrentSignals sel_signals = m_environment.CurrentSignals;

      // check_selection runs last, after Count and Id have passed, so subclasses can read element
      // 0 and its Id without further checks.
      m_enabled = ((sel_signals.Count == 1)
                    && (null != sel_signals[0].Id)
                    && check_selection());

      return (prev_state != m_enabled);
    }
    #endregion//public

    #region protected
    abstract protected eMoveDirection direction();
    abstract protected bool check_selection();
    #endregion//protected
  }
}
