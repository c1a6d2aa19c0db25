/*
 * Opens the tradeable-symbol insertion dialog, starting on the list page, for the first entry of
 * the current symbol list. It is enabled only when that list holds exactly one entry, and Do
 * throws when it is called while disabled.
 */
using System;
using System.Windows.Forms;

using PowerLanguage;
using PMAdapterInterface;
using PMAdapterInterface.environment;
using PortfolioCommon;

using PortfolioManagerAdapter.portfolio.select_symbols;

namespace PortfolioManagerAdapter.portfolio.commands
{
  internal class InsertTradeableSymbolCmd : BaseCommand
  {
    public InsertTradeableSymbolCmd(PortfolioManagerHost _host)
      : base(_host)
    {
      bool excHappened = true;
      try
      {
        AddChangeCategory(ChangesCategory.undefined);
        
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
    public override void Do()
    {
      if (!Enabled)
      {
        throw new System.InvalidOperationException("Command not enabled!");
      }
      // Relies on UpdateState having confirmed exactly one entry, so index 0 exists.
      int strategy_id = host.Environment.CurrentSymbolList[0];
      InsertTredableSymbolDlg dlg = new InsertTredableSymbolDlg(host, strategy_id);
      dlg.ShowDlg(ESelectSymbolStartPage.eFromList);
    }

    public override void DoCmdID(int cmdID)
    {
      Do();
    }

    public override bool UpdateState()
    {
      bool bPrevState = m_enabled;
      m_enabled = host.Environment.CurrentSymbolList.Count == 1;
      // True only when the enabled state changed.
      return (bPrevState != m_enabled);
    }//UpdateState() method
  }//class
}//namespace
