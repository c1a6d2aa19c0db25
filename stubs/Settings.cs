// Stands in for the host's calculation engine settings (the symbol settings and portfolio properties
// the adapter applies before a resolve) and for its data server, which switches the data-server mode.
// Both record what they were handed in HostLog; the data server answers what its caller set.
using System;
using PMAdapterInterface.portfolio;

namespace HostStubs
{
    public sealed class EngineSettings
    {
        // The settings objects the adapter last applied.
        public static ISymbolsProperties Symbols { get; set; }
        public static IPortfolioProperties Portfolio { get; set; }

        internal void Apply(ISymbolsProperties settings)
        {
            Symbols = settings;
            HostLog.Write("engine: symbols settings applied");
        }

        internal void Apply(IPortfolioProperties properties)
        {
            Portfolio = properties;
            HostLog.Write("engine: portfolio properties applied");
        }
    }

    public sealed class DataServer
    {
        // Whether the server accepts a mode switch, and its mode.
        public static bool AllowSwitch { get; set; } = true;
        public static DataServerMode Mode { get; set; }

        internal bool SwitchMode(DataServerMode mode)
        {
            HostLog.Write($"data server: switch to {mode} {(AllowSwitch ? "done" : "refused")}");
            if (AllowSwitch)
            {
                Mode = mode;
            }
            return AllowSwitch;
        }
    }
}

namespace ITS_PortfolioSymbols
{
    public struct ISymbolsProperties
    {
        private IntPtr m_server;

        public void Apply(PMAdapterInterface.portfolio.ISymbolsProperties settings) =>
            HostStubs.ComServers.Server<HostStubs.EngineSettings>(m_server).Apply(settings);
    }
}

namespace ITS_PortfolioStrategy
{
    public struct IPortfolioProperties
    {
        private IntPtr m_server;

        public void Apply(PMAdapterInterface.portfolio.IPortfolioProperties properties) =>
            HostStubs.ComServers.Server<HostStubs.EngineSettings>(m_server).Apply(properties);
    }
}

namespace ITS_tsServer
{
    public struct ItsServer
    {
        private IntPtr m_server;

        // False when the server refuses the switch.
        public bool SwitchMode(DataServerMode mode) => HostStubs.ComServers.Server<HostStubs.DataServer>(m_server).SwitchMode(mode);
    }
}
