namespace PortfolioManagerAdapter.portfolio
{
    /// <summary>
    /// The page the host's symbol dialog opens on.
    /// </summary>
    internal enum ESelectSymbolStartPage
    {
        Start,
        eFromList
    }
}
