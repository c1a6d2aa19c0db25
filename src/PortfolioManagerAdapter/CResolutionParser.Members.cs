namespace PortfolioManagerAdapter
{
  partial class CResolutionParser
  {
    public CResolutionParser(portfolio.PortfolioManagerHost _host) : base(_host)
    {
    }

    /// <summary>
    /// A resolution size runs from 1 to 99999 bars of its type.
    /// </summary>
    private void check_range(PowerLanguage.Resolution _resolution)
    {
      if (_resolution.Size < 1 || _resolution.Size > 99999)
      {
        throw new UnparsedResolutionException();
      }
    }
  }
}
