/*
 * Drives the resolve commands against the Engine stub: back tests, optimization, starting and
 * stopping trading, reports and progress. Their order and effects are checked through HostLog
 * lines and the events HostEnvironment records. Start builds a portfolio whose strategy 0 has one
 * signal and one MSFT symbol, selects a PMM signal, then clears the events and the log so each
 * test sees only its own commands. Engine flags such as CalcSucceeds, RTActivates, DialogOK and
 * DialogEdit steer the outcome, and HostDialogs.MessageBoxReply answers the questions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using HostStubs;
using PMAdapterInterface;
using PMAdapterInterface.commands;
using PMAdapterInterface.environment;
using PMAdapterInterface.portfolio;
using PortfolioManagerAdapter.portfolio;
using Xunit;

public class ResolveTests
{
    private HostEnvironment m_env;
    private PortfolioManager m_manager;

    // A portfolio in back-testing mode whose first strategy has one signal and one symbol.
    private void Start(bool pmm = true)
    {
        HostLog.Clear();
        // Set to Yes by default, so questions such as the one before trading starts are accepted
        // unless a test says otherwise.
        HostDialogs.MessageBoxReply = DialogResult.Yes;
        StrategyDialogs.Clear();
        Engine.Reset();
        m_env = new HostEnvironment { CurrentMode = Mode.BACKTESTING };
        m_manager = new PortfolioManager(m_env);
        MakeReady(0);
        StrategyDialogs.PMMSignal = pmm ? "PMM" : null;
        // With pmm false the dialog answers null, so no PMM signal is ready. The warning test
        // relies on this.
        m_manager.Commands.GetCommand(CommandID.SelectPMMSignals).Do();
        // Clears what the setup produced, so the counts below start at zero.
        m_env.Events.Clear();
        HostLog.Clear();
    }

    private void MakeReady(int strategy)
    {
        // SignalAdd works on the selected signal list, and the dialog answers a single signal.
        m_env.SignalList.Set(strategy);
        StrategyDialogs.Signals = new[] { "MovAvg Cross LE" };
        Command(CommandID.SignalAdd).Do();
        Grid(strategy).Symbols[0, 0] = new Instrument("MSFT");
    }

    private ICommand Command(CommandID id)
    {
        ICommand cmd = m_manager.Commands.GetCommand(id);
        cmd.UpdateState();
        return cmd;
    }

    private bool Logged(string line) => HostLog.Lines.Contains(line);
    private int Index(string line)
    {
        // Asserts the line is present before taking its position, so order comparisons never
        // compare against -1.
        Assert.Contains(line, HostLog.Lines);
        return HostLog.Lines.IndexOf(line);
    }

    private int Count(string prefix) => HostLog.Lines.Count(l => l.StartsWith(prefix));
    private int Events(EventsID id) => m_env.Events.Count(e => e.Id == id);
    /// <summary>
    /// Counts only the strategy changes that carry a StrategyChangeInfo.
    /// </summary>
    private int StrategyChanges() => m_env.Events.Count(e => e.Id == EventsID.eStrategyChange && e.Data is StrategyChangeInfo);

    [Fact]
    public void StrategyBackTestRunsTheEngineShowsTheReportAndChangesTheResults()
    {
        Start();
        ICommand cmd = Command(CommandID.StrategyBackTest);
        Assert.True(cmd.Enabled);

        cmd.Do();

        // Loading the data, calculating and showing the report must happen in that order.
        Assert.True(Index("engine: loading data for back tester") < Index("engine: back tester calculates: done"));
        Assert.True(Index("engine: back tester calculates: done") < Index("report window: performance report of back tester results"));
        Assert.Equal(1, Events(EventsID.RESULTS_CHANGED));
        Assert.Equal(0, Count("MessageBox"));

        // The two-argument Do is logged as a TALog command with that id.
        cmd.Do(98, new object());
        Assert.Equal(1, Count("TALog command 98 -> "));
    }

    [Fact]
    public void BackTestWithABadRowReportsItAndRunsNothing()
    {
        Start();
        m_manager.Strategies.AddStrategy("Second");
        Grid(1).Symbols[1, 3] = new Instrument("SPX");   // row 0 stays wholly empty: no error
        m_env.Events.Clear();

        Command(CommandID.StrategyBackTest).Do();

        // The error rows arrive as the event's data. Only row 1 of strategy 1 is listed, the row
        // with an informational symbol but an empty column 0, and nothing is calculated.
        var rows = (List<GridRangeOwned>)m_env.Events.Single(e => e.Id == EventsID.GRID_ERROR_ROWS).Data;
        Assert.Equal("1:R1C0-R1C9", rows.Single().ToString());
        Assert.Equal(0, Count("engine: back tester"));
        Assert.Equal(0, Events(EventsID.RESULTS_CHANGED));
    }

    [Fact]
    public void BackTestWithoutAReadyPMMSignalWarnsAndStillRuns()
    {
        Start(pmm: false);

        Command(CommandID.StrategyBackTest).Do();

        // Exactly one message box warns about the missing signal, and the back test still
        // completes.
        Assert.Equal(1, HostLog.Lines.Count(l => l.StartsWith("MessageBox: Signal") && l.EndsWith("not found!")));
        Assert.True(Logged("engine: back tester calculates: done"));
    }

    [Fact]
    public void PortfolioBackTestAlsoActivatesRealTimeAndReportsBoth()
    {
        Start();

        Command(CommandID.PortfolioBackTest).Do();

        // Real time activates only after the back tester has finished, and both sets of results
        // get a report.
        Assert.True(Index("engine: back tester calculates: done") < Index("engine: real time activated"));
        Assert.True(Logged("report window: performance report of back tester results"));
        Assert.True(Logged("report window: performance report of real-time back tester results"));
        Assert.Equal(1, Events(EventsID.RESULTS_CHANGED));
    }

    [Fact]
    public void PortfolioStartAsksAndOnYesPreparesTradingWithALoggedCommandId()
    {
        Start();
        ICommand cmd = Command(CommandID.PortfolioStart);
        // Answering No stops the command before anything reaches the engine or TALog.
        HostDialogs.MessageBoxReply = DialogResult.No;

        cmd.DoCmdID(500);

        Assert.True(Logged("MessageBox: Do you really want to start automated trading?"));
        Assert.Equal(0, Count("engine:"));
        Assert.Equal(0, Count("TALog"));

        HostDialogs.MessageBoxReply = DialogResult.Yes;
        cmd.DoCmdID(500);

        // The last word of the TALog line is the id handed on, and the engine's prepare-trading
        // call must carry that same id.
        string child = HostLog.Lines.Single(l => l.StartsWith("TALog command 500 -> ")).Split(' ').Last();
        Assert.True(Logged($"engine: prepare trading (cmd {child})"));
        Assert.True(Logged("engine: real time activated"));
    }

    [Fact]
    public void StrategyOptimizeShowsTheDialogAndFiresStrategyChangesOnlyWhenSomethingChanged()
    {
        Start();
        m_manager.Strategies.AddStrategy("Second");
        ICommand cmd = Command(CommandID.StrategyOptimize);
        // DialogEdit runs while the optimization dialog is open. Here it renames strategy 0 so
        // that a change is detected.
        Engine.DialogEdit = () => m_manager.Strategies[0].Name = "Optimized";

        cmd.Do();

        Assert.True(Index("optimization dialog for classic optimizer: OK") < Index("engine: classic optimizer calculates: done"));
        Assert.True(Logged("report window: optimization report of classic optimizer results"));
        // The edit is followed by two StrategyChangeInfo events and one optimization report event.
        Assert.Equal(2, StrategyChanges());
        Assert.Equal(1, Events(EventsID.ID_REPORTS_OPTIMIZE));

        m_env.Events.Clear();
        // Without an edit, no strategy change fires.
        Engine.DialogEdit = null;
        cmd.Do();
        Assert.Equal(0, StrategyChanges());

        HostLog.Clear();
        // A cancelled dialog stops before the optimizer calculates.
        Engine.DialogOK = false;
        cmd.Do();
        Assert.True(Logged("optimization dialog for classic optimizer: Cancel"));
        Assert.Equal(0, Count("engine: classic optimizer"));
    }

    [Fact]
    public void ReportsShowTheHostResultsAndAreDisabledWithoutThem()
    {
        Start();
        var reports = new[] { CommandID.ShowPerfomanceReport, CommandID.ShowOptimizationReport,
                              CommandID.ShowClassicOptimizationReport, CommandID.ShowWFOOptimizationReport };
        // After Engine.Reset there are no results, so all four report commands start disabled.
        Assert.All(reports, id => Assert.False(Command(id).Enabled));

        Engine.BackTester.Results = "BT";
        Engine.RTBackTester.Results = "RT";
        Engine.ClassicOptimizer.Results = "classic";
        Engine.WFOOptimizer.Results = "WFO";
        Engine.CurrentOptimizer = Engine.WFOOptimizer;
        foreach (CommandID id in reports)
        {
            ICommand cmd = Command(id);
            Assert.True(cmd.Enabled);
            cmd.Do();
        }

        // The performance report shows both the back-tester and the real-time results. The general
        // optimization report uses CurrentOptimizer (WFO), then the classic and WFO reports
        // follow. ID_REPORTS_OPTIMIZE is raised twice in all.
        Assert.Equal(new[] { "report window: performance report of BT", "report window: performance report of RT",
                             "report window: optimization report of WFO", "report window: optimization report of classic",
                             "report window: optimization report of WFO" }, HostLog.Lines.Where(l => l.StartsWith("report")));
        Assert.Equal(2, Events(EventsID.ID_REPORTS_OPTIMIZE));
    }

    /// <summary>
    /// Each stop command, run in the mode it needs, deactivates real time exactly once, with the
    /// given context at the end of the log line. It shows the stopping progress the given number of
    /// times and raises its event once. Only StopATImmediately logs the TALog stop, and only
    /// StopATAfterHibernate ends hibernation.
    /// </summary>
    [Theory]
    [InlineData(CommandID.PortfolioCancel, Mode.ACTIVE_TRADING, EventsID.ID_CMD_SYNC, "ctx none", 0)]
    [InlineData(CommandID.StopATImmediately, Mode.ACTIVE_TRADING, EventsID.TRUE_DEACTIVATE_AT, "ctx none", 1)]
    [InlineData(CommandID.StopATImmediatelyReally, Mode.ACTIVE_TRADING, EventsID.TRUE_DEACTIVATE_AT, "ctx 1", 1)]
    [InlineData(CommandID.StopATAfterHibernate, Mode.EM_ATHibernated, EventsID.ID_CMD_SYNC, "ctx 1", 1)]
    public void StopCommandsDeactivateTradingOnce(CommandID id, Mode mode, EventsID evt, string ctx, int progress)
    {
        Start();
        m_env.CurrentMode = mode;
        ICommand cmd = Command(id);
        Assert.True(cmd.Enabled);

        cmd.Do();

        Assert.Equal(1, HostLog.Lines.Count(l => l.StartsWith("engine: real time deactivated") && l.EndsWith(ctx + ")")));
        Assert.Equal(progress, Count("progress: stopping AT"));
        Assert.Equal(1, Events(evt));
        Assert.Equal(id == CommandID.StopATImmediately ? 1 : 0, Count("TALog Co: StopATRTPortfolio"));
        Assert.Equal(id == CommandID.StopATAfterHibernate ? 1 : 0, Count("engine: hibernation ended"));
    }

    [Fact]
    public void ProgressCommandsAskForTheProgressWithTheirModes()
    {
        Start();

        Command(CommandID.ShowRTProgress).Do();
        Command(CommandID.ShowATProgress).Do();

        // Each progress command sends its mode as the event data: EM_ATPreparation for RT
        // progress, then EM_ATHibernated for AT progress.
        Assert.Equal(new object[] { Mode.EM_ATPreparation, Mode.EM_ATHibernated },
                     m_env.Events.Where(e => e.Id == EventsID.ID_CMD_SHOW_PROGRESS).Select(e => e.Data));
    }

    [Fact]
    public void ResolveCommandsNeedTheirModeAndAStrategyWithBothSignalsAndSymbols()
    {
        Start();
        m_manager.Strategies.AddStrategy("Second");
        var ids = new[] { CommandID.StrategyBackTest, CommandID.PortfolioBackTest, CommandID.PortfolioStart, CommandID.StrategyOptimize };
        // Strategy 0 alone is enough: the empty Second strategy does not disable the commands.
        Assert.All(ids, id => Assert.True(Command(id).Enabled));

        // Edit mode disables all four commands.
        m_env.CurrentMode = Mode.Edit;
        Assert.All(ids, id => Assert.False(Command(id).Enabled));

        m_env.CurrentMode = Mode.BACKTESTING;
        Grid(0).DeleteSymbolRow(0);                       // signals but no symbols
        Grid(1).Symbols[0, 0] = new Instrument("IBM");    // symbols but no signals
        // Now no strategy has both signals and symbols, so all four commands are disabled.
        Assert.All(ids, id => Assert.False(Command(id).Enabled));
    }

    [Fact]
    public void FailuresStopTheResolveAndRealTimeIsDeactivatedOncePerActivation()
    {
        Start();
        // A failing calculation stops before real time, reports or a results change.
        Engine.CalcSucceeds = false;
        Command(CommandID.PortfolioBackTest).Do();
        Assert.Equal(0, Count("engine: real time"));
        Assert.Equal(0, Count("report window"));
        Assert.Equal(0, Events(EventsID.RESULTS_CHANGED));

        Engine.CalcSucceeds = true;
        // The real-time failure is logged before the portfolio switches back to AT mode 0, and it
        // is reported as a calculation error.
        Engine.RTActivates = false;
        Command(CommandID.PortfolioBackTest).Do();
        Assert.True(Index("engine: real time failed") < Index("portfolio switched AT mode 0"));
        Assert.True(Logged("portfolio calculation error"));
        Assert.Equal(0, Events(EventsID.RESULTS_CHANGED));

        // After that failed activation, cancelling and then stopping deactivate real time only
        // once between them.
        m_env.CurrentMode = Mode.ACTIVE_TRADING;
        Command(CommandID.PortfolioCancel).Do();
        Command(CommandID.StopATImmediatelyReally).Do();
        Assert.Equal(1, Count("engine: real time deactivated"));

        m_env.CurrentMode = Mode.BACKTESTING;
        // A successful activation lets the next cancel deactivate real time again, bringing the
        // count to two.
        Engine.RTActivates = true;
        Command(CommandID.PortfolioBackTest).Do();
        m_env.CurrentMode = Mode.ACTIVE_TRADING;
        Command(CommandID.PortfolioCancel).Do();
        Assert.Equal(2, Count("engine: real time deactivated"));
    }

    private ISymbolsGrid Grid(int strategy) => m_manager.Strategies[strategy].Grid;
}
