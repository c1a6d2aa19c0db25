/*
 * Helpers for the instrument-list import command, which is enabled from construction. They check
 * candidate names, strip a trailing comma, and write parsed instruments into the current
 * strategy's symbol grid. Each added symbol starts from the host's default instrument, takes the
 * line's name, and goes through CSymbolInfoParser. A rejected symbol name is tolerated so the row
 * is still filled, while resolution and chart-type errors propagate.
 */
using System;
using System.Windows.Forms;

using PowerLanguage;
using PMAdapterInterface;
using PortfolioCommon.dialogs;

namespace PortfolioManagerAdapter.portfolio.commands
{
  internal partial class ImportInstrumentListCmd : IESymbolListBaseCmd
  {
    private CSymbolInfoParser m_symbol_info_parser;

    public ImportInstrumentListCmd(PortfolioManagerHost _host)
      : base(_host)
    {
      bool excHappened = true;
      try
      {
        m_symbol_info_parser = new CSymbolInfoParser(_host);
        m_enabled = true;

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

    //
    private void show_error_format_message()
    {
      ProductPathInfo.ProductPathInfo.MessageBox("Incorrect file format", MessageBoxButtons.OK, MessageBoxIcon.Hand);
    }

    private bool verify_symbol_name(string _unverified_symbol_name)
    {
      // Accepts names of 1 to 32 characters; a 33-character name is rejected.
      return ((!string.IsNullOrEmpty(_unverified_symbol_name))
                && (MAX_SYMBOL_NAME_LENGTH >= _unverified_symbol_name.Length));
    }

    private string extract_symbol_name(string _unverified_symbol_name)
    {
      string extracted_symbol_name;
      // Drops one trailing comma, the form the export writes, so "ABC," becomes "ABC". The caller
      // must pass a non-empty string, or the index of Length - 1 is out of range.
      if (',' == _unverified_symbol_name[_unverified_symbol_name.Length - 1])
      {
        extracted_symbol_name= _unverified_symbol_name.Substring(0, _unverified_symbol_name.Length - 1);
      }
      else
      {
        extracted_symbol_name = _unverified_symbol_name;
      }
      return extracted_symbol_name;
    }

    private void add_symbol(string _symbol_name, int _row_position)
    {
      PMAdapterInterface.portfolio.Instrument symbol = host.DefaultSymbolInfo.Defaults;
      symbol.Name = _symbol_name;
      try
      {
        // CSymbolInfoParser rethrows the last failure among its sub-parsers. It is ignored only
        // when that failure is a symbol-name error, in which case the row is still written.
        m_symbol_info_parser.Parse(_symbol_name, ref symbol);
      }
      catch (UnparsedSymbolNameException)
      {
      }
        
      // Writes column 0 at the given row of the strategy for the first current symbol entry,
      // replacing whatever was there.
      host.StrategyColl.Get(host.Environment.CurrentSymbols[0].ID).GridInner.Symbols[_row_position, 0] = symbol;
    }
  }
}
