/*
 * Opens the dialog for inserting an informational symbol, starting on the list page. UpdateState
 * enables it only when at least one symbol is selected and the dialog computes a positive column
 * number for the first selection. Do throws when it is called while disabled. The constructor
 * registers the undefined and grid change categories.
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
  internal class InsertInformationalSymbolCmd : BaseCommand
  {
    public InsertInformationalSymbolCmd(PortfolioManagerHost _host)
      : base(_host)
    {
      bool excHappened = true;
      try
      {
        AddChangeCategory(ChangesCategory.undefined);
        AddChangeCategory(ChangesCategory.grid);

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
      InsertInformationSymbolDlg dlg
        = new InsertInformationSymbolDlg(host);
      dlg.ShowDlg(ESelectSymbolStartPage.eFromList);
    }

    public override void DoCmdID(int cmdID)
    {
      Do();
    }

    public override bool UpdateState()
    {
      bool prev_state = m_enabled;

      System.Collections.Generic.List<PortfolioCommon.SelectedSymbol> sel_data
            = new SelectedSymbolsWrap(host.Environment.CurrentSymbols, host).SelectedSymbols;
      m_enabled = false;
      if (0 < sel_data.Count)
      {
        // The true set here is replaced at once by the column check, so a column number of 0 or
        // less disables the command.
        m_enabled = true;
        SymbolPosition sym_pos = new SymbolPosition(sel_data[0]);
        m_enabled = (0 < InsertInformationSymbolDlg.CalculateColNumber(sym_pos, host));
      }//if

      return (prev_state != m_enabled);
    }
  }//class
}//namespace
