/*
 * Exports the instrument names of the current strategy's symbol grid to a CSV file picked in a
 * save dialog, one name per line followed by a comma. is_enabled drives UpdateState and allows the
 * command only when exactly one symbol list entry is current and its grid has a non-empty cell in
 * column 0. Do throws if it is called while disabled. Both Do and is_enabled reach the grid
 * through the same strategy lookup.
 */
using System;
using System.IO;
using System.Windows.Forms;

using PowerLanguage;
using PMAdapterInterface;
using PMAdapterInterface.environment;
using PMAdapterInterface.portfolio;
using PortfolioCommon.dialogs;

namespace PortfolioManagerAdapter.portfolio.commands
{
  internal class ExportInstrumentListCmd : IESymbolListBaseCmd
  {
    public ExportInstrumentListCmd(PortfolioManagerHost _host)
      : base(_host)
    {
      // excHappened stays true unless every registration succeeds, so a constructor that throws
      // disposes the partly built command.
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

      SaveAsEx dlg = new SaveAsEx(EXTENSION);

      configure_dialog_props(dlg);

      if (DialogResult.OK == dlg.ShowDialog())
      {
        FileInfo fi = new FileInfo(dlg.FileName);
        // CreateText creates the file, or overwrites an existing one, as UTF-8 text.
        StreamWriter sw = fi.CreateText();
        ISymbolsGrid_inner grid = host.StrategyColl.Get(host.Environment.CurrentSymbols[0].ID).GridInner;
        int count_rows = grid.RowCount;
        ISymbolsGridSymbols symbols = grid.Symbols;
        for (int i = 0; i < count_rows; ++i)
        {
          // Empty cells are skipped, so gaps in the grid produce no blank lines; only column 0 is
          // exported.
          if (!symbols[i, 0].Empty)
          {
            sw.WriteLine(symbols[i, 0].Name + ",");
          }//if
        }//for
        sw.Close();
      }//if
    }

    public override void DoCmdID(int cmdID)
    {
      Do();
    }

    public override bool UpdateState()
    {
      bool bPrevState = m_enabled;
      m_enabled = is_enabled();
      // Returns true only when the enabled state flipped.
      return (bPrevState != m_enabled);
    }

    //helpers
    private bool is_enabled()
    {
      if (1 != host.Environment.CurrentSymbols.Count)
        return false;
      
      ISymbolsGrid_inner grid = host.StrategyColl.Get(host.Environment.CurrentSymbols[0].ID).GridInner;
      int count_rows = grid.RowCount;
      ISymbolsGridSymbols symbols = grid.Symbols;
      for (int i = 0; i < count_rows; ++i)
      {
        if (!symbols[i, 0].Empty)
        {
          return true;
        }
      }//for

      return false;
    }
    private void configure_dialog_props(SaveAsEx _dialog)
    {
      _dialog.Filter = FilterList;
    }
  }
}
