namespace PortfolioManagerAdapter.dialogs
{
    /// <summary>
    /// The page the host's format-strategy dialog opens on.
    /// </summary>
    internal enum eFormatStrategyPages
    {
        EFSP_PROPERTIES,
        EFSP_SIGNALS
    }
}
