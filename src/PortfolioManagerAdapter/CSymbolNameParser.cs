/*
 * Sets the instrument's name from the string, then requires both the universal parser and the
 * host's symbol lookup to accept it, throwing UnparsedSymbolNameException otherwise. On success
 * the host fills in the default symbol info.
 */
namespace PortfolioManagerAdapter
{
  class CSymbolNameParser : CBaseParser
  {
    public CSymbolNameParser(portfolio.PortfolioManagerHost _host) : base(_host)
    {
    }

    public override void Parse(string _string, 
                                    ref PMAdapterInterface.portfolio.Instrument _symbol)
    {
      _symbol.Name = _string;
      if (!QueryUniversalParser(_string, ref _symbol))
      {
        throw new UnparsedSymbolNameException();
      }
      if (!Host.IsSymbolExist(_symbol))
      {
        throw new UnparsedSymbolNameException();
      }
      Host.UpdateDefaultSymbolInfo(_symbol);
    }
  }
} // namespace PortfolioManagerAdapter
