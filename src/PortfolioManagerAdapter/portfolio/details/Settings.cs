using System;
using PMAdapterInterface.portfolio;

namespace PortfolioManagerAdapter.portfolio.details
{
    /// <summary>
    /// Portfolio-wide symbol settings, saved with the portfolio.
    /// </summary>
    [Serializable()]
    class SymbolsCommonSettings : ISymbolsProperties
    {
    }

    /// <summary>
    /// Portfolio properties, saved with the portfolio.
    /// </summary>
    [Serializable()]
    class PortfolioProperties : IPortfolioProperties
    {
    }

    /// <summary>
    /// The symbol that a new or empty cell starts from: the last symbol the user entered.
    /// </summary>
    [Serializable()]
    class DefaultSymbolInfo : IDefaultSymbolsInfo
    {
        public Instrument Defaults { get; set; }

        public void ResetSessionType()
        {
            Instrument defaults = Defaults;
            defaults.SessionType = default(int);
            Defaults = defaults;
        }
    }

    class ResolutionPluginsImpl : IResolutionPlugins
    {
    }
}
