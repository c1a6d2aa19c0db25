/*
 * Construction and state for the signal removal command. It registers the undefined and signal
 * change categories and routes both command-id and data overloads to the parameterless Do.
 * Enablement follows the current signal selection.
 */
using PowerLanguage;
using PMAdapterInterface;
using PMAdapterInterface.environment;
using PortfolioCommon;

namespace PortfolioManagerAdapter.portfolio.commands
{
  internal partial class RemoveSignalCmd : BaseCommand
  {
    public RemoveSignalCmd(PortfolioManagerHost _host) : base(_host)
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
    public override void DoCmdID(int cmdID)
    {
      Do();
    }

    /// <summary>
    /// Enabled as soon as any selected signal has an Id.
    /// </summary>
    public sealed override bool UpdateState()
    {
      bool prev_state = m_enabled;

      ICurrentSignals sel_signals = m_environment.CurrentSignals;
      // Starts disabled, so an empty selection leaves the command off. The loop stops at the first
      // signal that has an Id.
      this.m_enabled = false;

      for (int i = 0; i < sel_signals.Count; ++i)
      {
        if (null != sel_signals[i].Id)
        {
          this.m_enabled = true;
          break;
        }
      }//for each

      return (prev_state != m_enabled);
    }//UpdateState() method
  }//class
}//namespace
