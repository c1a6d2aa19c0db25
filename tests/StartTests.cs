/*
 * Checks that a new PortfolioManager on a stub host starts with one strategy, its settings objects
 * and a command for every CommandID apart from the dynamic ones and ICmdReportID. It also checks
 * that Dispose clears the native implementation and leaves a strategy whose host property throws.
 */
using System;
using System.Linq;
using HostStubs;
using PMAdapterInterface.commands;
using PortfolioManagerAdapter.portfolio;
using Xunit;

public class StartTests
{
    /// <summary>
    /// Command IDs left out of the start-up registration check, together with ICmdReportID.
    /// </summary>
    private static readonly CommandID[] s_dynamic =
    {
        CommandID.PMMSignalFormatDraft, CommandID.PMMSignalFormatWatch, CommandID.SignalFormatDraft,
        CommandID.SignalFormatWatch, CommandID.StrategyPMMSignalFormatPromote, CommandID.SignalPromoteToPriced
    };

    [Fact]
    public unsafe void StartRegistersEveryCommandAndDisposeFreesTheNativeParts()
    {
        var manager = new PortfolioManager(new HostEnvironment());

        Assert.Equal(1, manager.Strategies.Count);
        Assert.NotNull(manager.SymbolsCommonSettings);
        Assert.NotNull(manager.PortfolioProperties);
        Assert.NotNull(manager.DefaultSymbolInfo);
        foreach (CommandID id in Enum.GetValues(typeof(CommandID)).Cast<CommandID>()
                                     .Except(s_dynamic).Where(id => id != CommandID.ICmdReportID))
        {
            Assert.NotNull(manager.Commands.GetCommand(id));
        }
        // Taken before Dispose so the strategy can still be reached afterwards to check that it
        // refuses host access.
        var strategy = (Strategy)manager.Strategies[0];

        manager.Dispose();

        Assert.True(null == ((PortfolioManagerHostEx)manager).Implementator());
        Assert.Throws<ObjectDisposedException>(() => strategy.host);
    }
}
