/*
 * Shared base for the instrument-list import and export commands. It holds the CSV extension, the
 * save-dialog filter and the 32-character symbol-name limit.
 */
using PowerLanguage;
using PMAdapterInterface;
using PortfolioCommon.dialogs;

namespace PortfolioManagerAdapter.portfolio.commands
{
  internal abstract class IESymbolListBaseCmd : BaseCommand
  {
    public IESymbolListBaseCmd(PortfolioManagerHost _host) : base(_host)
    {
    }

    protected static int MAX_SYMBOL_NAME_LENGTH = 32;

    protected static string EXTENSION = ".csv";
    protected static string FilterList = "CSV (Comma delimited) (*.csv)|*.csv|" + 
                                         @"All files (*.*)|*.*";
  }
}
