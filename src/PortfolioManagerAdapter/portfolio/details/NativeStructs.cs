using System.Runtime.InteropServices;

namespace PortfolioManagerAdapter
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct SResolutionRange { }
}

namespace PortfolioManagerAdapter.portfolio
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct NativeRef { }
}

namespace PortfolioManagerAdapter.portfolio.details
{
    /// <summary>
    /// Native side of PortfolioManager, owned by cli_auto_ptr.PortfolioManagerImplPtr and destroyed
    /// by Module1.delete_portfolio_impl. It holds GCHandles to the manager and to its environment.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct PortfolioManagerImpl
    {
        internal PortfolioManagerHandle m_manager;
        internal EnvironmentHandle m_environment;
    }

    /// <summary>
    /// Native side of Strategy, owned by cli_auto_ptr.PortfolioStrategyImplPtr and destroyed by
    /// Module1.delete_portfolio_strategy_impl. Module1 reads the Strategy's GCHandle from the
    /// first eight bytes, so m_strategy must stay the first field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct PortfolioStrategyImpl
    {
        internal StrategyHandle m_strategy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PortfolioClientEnviromentImpl { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct wn { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct zh { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct zk { }
}

namespace PortfolioManagerAdapter.portfolio.old_serialize
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CDataRangeGroup { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CDataSeriesPropertiesGroup { }
}

// Imported by cli_auto_ptr/PortfolioManagerImplPtr.cs and details/SerializeHelper.cs; no type lives
// here.
namespace PortfolioManagerAdapter.helpers.NativeWrappers
{
}
