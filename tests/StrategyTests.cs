/*
 * Drives strategy commands (add, remove, move, clone, copy and paste, grid paste), serialization
 * round trips and global settings against stub host objects. Each test builds its manager through
 * Manager, which resets the process-wide clipboard, log, dialog reply and event list, so
 * assertions see only what the test itself caused. Selections are set on m_env before a command is
 * fetched through Command, which refreshes its state first. ListEvents then reads back which
 * strategy indexes the manager reported for each kind of list change.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using HostStubs;
using Microsoft.Win32;
using PMAdapterInterface;
using PMAdapterInterface.commands;
using PMAdapterInterface.environment;
using PMAdapterInterface.portfolio;
using PortfolioCommon;
using PortfolioManagerAdapter;
using PortfolioManagerAdapter.portfolio;
using PortfolioManagerAdapter.portfolio.commands;
using Xunit;

// Strategies, save and load, settings.
public class StrategyTests
{
    /// <summary>
    /// Environment of the latest Manager call; tests set its selections and read its recorded
    /// events.
    /// </summary>
    private HostEnvironment m_env;

    // A portfolio with strategies of these names (the first is the default one, renamed).
    private PortfolioManager Manager(params string[] names)
    {
        HostClipboard.Clear();
        HostDialogs.MessageBoxReply = DialogResult.Yes;
        m_env = new HostEnvironment();
        var manager = new PortfolioManager(m_env);
        // The constructor creates one strategy, so the first name renames it and the rest are
        // appended.
        manager.Strategies[0].Name = names[0];
        foreach (string name in names.Skip(1))
        {
            manager.Strategies.AddStrategy(name);
        }
        // Cleared after setup so the add events from building the list don't show up in a test's
        // event checks.
        m_env.Events.Clear();
        HostLog.Clear();
        return manager;
    }

    private static string Names(PortfolioManager manager) =>
        string.Join(",", Enumerable.Range(0, manager.Strategies.Count).Select(i => manager.Strategies[i].Name));

    private static string Signals(IPortfolioManager manager, int id)
    {
        ISignalsCollection_inner signals = ((IStrategy_inner)manager.Strategies[id]).SignalsInner;
        return string.Join(",", Enumerable.Range(0, signals.Count).Select(i => ((Signal)signals.Get(i)).Name));
    }

    private static void SetSignals(PortfolioManager manager, int id, params string[] names)
    {
        // Signals are set by assigning a serialized state that holds only names, which the
        // collection then loads.
        var saved = new SignalsCollection.SerializeHelper();
        saved.Signals.AddRange(names);
        ((IStrategy_inner)manager.Strategies[id]).SignalsInner.SerializeState = saved;
    }

    // The strategy-list events of a kind, by strategy index.
    private int[] ListEvents(ChangeType type) => m_env.Events
        .Where(e => e.Id == EventsID.eStrategyListChange && ((StrategyChangeInfo)e.Data).ChangeType == type)
        .Select(e => ((StrategyChangeInfo)e.Data).StrategyIndex).ToArray();

    private ICommand Command(PortfolioManager manager, CommandID id)
    {
        ICommand cmd = manager.Commands.GetCommand(id);
        // Refreshes the command so Enabled matches the selection and clipboard at the time of the
        // call.
        cmd.UpdateState();
        return cmd;
    }

    [Fact]
    public void StrategyAddAppendsANamedStrategy()
    {
        PortfolioManager manager = Manager("A");
        ICommand add = Command(manager, CommandID.StrategyAdd);

        // Do with a name appends the strategy at the end, so the add event reports index 1.
        add.Do("Alpha");

        Assert.Equal("A,Alpha", Names(manager));
        Assert.Equal(new[] { 1 }, ListEvents(ChangeType.ctAdded));
        Assert.Throws<InvalidOperationException>(() => add.Do());
    }

    [Fact]
    public void StrategyRemoveAsksAndDeletesTheSelected()
    {
        PortfolioManager manager = Manager("A", "B", "C");
        m_env.Strategies.Set(1, 2);
        ICommand remove = Command(manager, CommandID.StrategyRemove);
        Assert.True(remove.Enabled);

        // With a No reply the list must stay unchanged, and the confirmation is logged exactly
        // once.
        HostDialogs.MessageBoxReply = DialogResult.No;
        remove.Do();
        Assert.Equal("A,B,C", Names(manager));
        Assert.Equal("MessageBox: Do you really want to delete selected strategies?", HostLog.Lines.Single());

        HostDialogs.MessageBoxReply = DialogResult.Yes;
        remove.Do();
        Assert.Equal("A", Names(manager));
        // Removals are reported highest index first (2, then 1), so a removal never shifts an
        // index reported after it.
        Assert.Equal(new[] { 2, 1 }, ListEvents(ChangeType.ctRemoved));

        manager = Manager("A", "B", "C");
        // Selecting every strategy disables removal, so this command can't empty the list.
        m_env.Strategies.Set(0, 1, 2);
        Assert.False(Command(manager, CommandID.StrategyRemove).Enabled);
    }

    [Fact]
    public void StrategyUpAndDownMoveTheSelectedOne()
    {
        PortfolioManager manager = Manager("A", "B", "C");
        m_env.Strategies.Set(1);
        Command(manager, CommandID.StrategyUp).Do();
        Assert.Equal("B,A,C", Names(manager));
        m_env.Strategies.Set(1);
        Command(manager, CommandID.StrategyDown).Do();
        Assert.Equal("B,C,A", Names(manager));
        // Each move event carries the strategy's new index: 0 after A moves up, 2 after A moves
        // down.
        Assert.Equal(new[] { 0, 2 }, ListEvents(ChangeType.ctMoved));

        m_env.Strategies.Set(0);
        Assert.False(Command(manager, CommandID.StrategyUp).Enabled);
        m_env.Strategies.Set(2);
        Assert.False(Command(manager, CommandID.StrategyDown).Enabled);
        m_env.Strategies.Set(1);
        Assert.True(Command(manager, CommandID.StrategyUp).Enabled);
        // Two selected strategies disable Up even though neither is at the top.
        m_env.Strategies.Set(1, 2);
        Assert.False(Command(manager, CommandID.StrategyUp).Enabled);
    }

    [Fact]
    public void CloneStrategyNamesTheCopiesUniquely()
    {
        // A 32-character name whose clone is cut to 30 characters before " 1" is added, giving 32
        // again.
        string longName = new string('x', 32);
        PortfolioManager manager = Manager("Trend", longName);
        manager.Strategies[0].Grid.Symbols[0, 0] = new Instrument("MSFT");
        m_env.Strategies.Set(0);
        ICommand clone = Command(manager, CommandID.CloneStrategy);

        clone.Do();
        clone.Do();
        m_env.Strategies.Set(1);
        clone.Do();

        // Trend cloned twice yields Trend 1 and Trend 2 at the end; the third clone is of index 1.
        Assert.Equal($"Trend,{longName},Trend 1,Trend 2,{new string('x', 30)} 1", Names(manager));
        // Index 3 is Trend 1, so the clone carries Trend's grid with MSFT.
        Assert.Equal("MSFT", manager.Strategies[3].Grid.Symbols[0, 0].Name);
    }

    [Fact]
    public void CopyThenPasteStrategyAddsSuffixedCopies()
    {
        PortfolioManager manager = Manager("Alpha", "Beta");
        SetSignals(manager, 1, "Sig");
        m_env.Strategies.Set(0, 1);
        Command(manager, CommandID.CopyStrategy).Do();
        // Copying places the strategies on the host clipboard, which raises a Clipboard event.
        Assert.Equal(EventsID.Clipboard, m_env.Events.Last().Id);

        ICommand paste = Command(manager, CommandID.PasteStrategy);
        paste.Do();
        paste.Do();

        // Each paste appends copies of both strategies with the next free suffix, 1 and then 2.
        Assert.Equal("Alpha,Beta,Alpha 1,Beta 1,Alpha 2,Beta 2", Names(manager));
        // Index 5 is Beta 2, showing that signals travel through copy and paste.
        Assert.Equal("Sig", Signals(manager, 5));
    }

    [Fact]
    public void PasteStrategyGridPastesTheClipboardIntoEachSelectedStrategy()
    {
        PortfolioManager manager = Manager("A", "B", "C");
        manager.Strategies[0].Grid.Symbols[0, 0] = new Instrument("MSFT");
        manager.Strategies[0].Grid.Symbols[0, 1] = new Instrument("SPX");
        manager.Strategies[1].Grid.Symbols[0, 0] = new Instrument("AAPL");
        SetSignals(manager, 0, "S1", "S2");
        ICommand paste = manager.Commands.GetCommand(CommandID.PasteStrategyGrid);
        m_env.Strategies.Set(1, 2);
        // With nothing copied, grid paste stays disabled even with strategies selected.
        Assert.False(paste.Enabled);

        m_env.SymbolList.Set(0);
        Command(manager, CommandID.CopyInstrumentList).Do();
        paste.Do();
        // B keeps AAPL at [0,0] and receives MSFT at [1,0]; the empty C receives SPX at [0,1].
        Assert.Equal("AAPL,MSFT", string.Join(",", manager.Strategies[1].Grid.Symbols[0, 0], manager.Strategies[1].Grid.Symbols[1, 0]));
        Assert.Equal("SPX", manager.Strategies[2].Grid.Symbols[0, 1].Name);
        Assert.Equal(2, manager.Strategies[2].Grid.RowCount);

        // The copied signals of A replace the signal lists of both selected strategies.
        m_env.SignalList.Set(0);
        Command(manager, CommandID.CopySignalList).Do();
        paste.Do();
        Assert.Equal("S1,S2", Signals(manager, 1));
        Assert.Equal("S1,S2", Signals(manager, 2));

        m_env.Strategies.Set(0);
        Command(manager, CommandID.CopyStrategy).Do();
        m_env.Strategies.Set(1, 2);
        Command(manager, CommandID.PasteStrategy); // the host refreshes commands after a clipboard change
        // With a whole strategy on the clipboard, grid paste appends a copy of A instead of
        // filling B and C.
        paste.Do();
        Assert.Equal("A,B,C,A 1", Names(manager));
    }

    [Fact]
    public void RemovalRulesKeepIndexesInStep()
    {
        PortfolioManager manager = Manager("A", "B", "C", "D");
        m_env.Strategies.Set(3, 1);
        ICommand remove = Command(manager, CommandID.StrategyRemove);
        remove.Do();
        Assert.Equal("A,C", Names(manager));
        Assert.Equal(new[] { 3, 1 }, ListEvents(ChangeType.ctRemoved));
        manager.Strategies[1].Grid.Symbols[0, 0] = new Instrument("MSFT");
        // After D and B are removed, C sits at index 1, and grid events must report that new index
        // rather than 2.
        Assert.Equal(1, ((GridRangeOwnedChanging)m_env.Events.Last().Data).StrategyIndex);

        HostLog.Clear();
        m_env.Strategies.Set(0);
        // Do with an argument removes without asking, so no MessageBox line is logged.
        Command(manager, CommandID.StrategyRemove).Do(new object());
        Assert.Equal("C", Names(manager));
        Assert.Empty(HostLog.Lines.Where(l => l.StartsWith("MessageBox")));
        // With one strategy left and selected, removal is disabled.
        Assert.False(Command(manager, CommandID.StrategyRemove).Enabled);
    }

    [Fact]
    public void StrategyCommandsNeedASelectionAndClipboardData()
    {
        PortfolioManager manager = Manager("A", "B");
        // An empty selection disables clone, copy and, with an empty clipboard, paste too.
        m_env.Strategies.Set();
        Assert.False(Command(manager, CommandID.CloneStrategy).Enabled);
        Assert.False(Command(manager, CommandID.CopyStrategy).Enabled);
        Assert.False(Command(manager, CommandID.PasteStrategy).Enabled);

        m_env.Strategies.Set(0);
        Command(manager, CommandID.CopyStrategy).Do();
        m_env.Strategies.Set();
        // Once something is copied, paste works without a selection, but grid paste needs one.
        Assert.True(Command(manager, CommandID.PasteStrategy).Enabled);
        Assert.False(manager.Commands.GetCommand(CommandID.PasteStrategyGrid).Enabled);
        m_env.Strategies.Set(1);
        Assert.True(manager.Commands.GetCommand(CommandID.PasteStrategyGrid).Enabled);
    }

    [Fact]
    public void SerializedPortfolioLoadsBackEqual()
    {
        PortfolioManager manager = Manager("Alpha", "Beta");
        SymbolDictionary.Add("MSFT");
        var symbol = new Instrument();
        // Parsing resolves the name through the dictionary and also records the symbol as the
        // default symbol info.
        new CSymbolNameParser(manager).Parse("MSFT", ref symbol);
        manager.Strategies[1].Grid.Symbols[0, 0] = symbol;
        SetSignals(manager, 1, "Sig");

        var loaded = new PortfolioManager(new HostEnvironment(), manager.Serialize());

        Assert.Equal("Alpha,Beta", Names(loaded));
        Assert.Equal(symbol, loaded.Strategies[1].Grid.Symbols[0, 0]);
        Assert.Equal("Sig", Signals(loaded, 1));
        // The default symbol info is serialized too, so the loaded manager has the same defaults.
        Assert.Equal(symbol, loaded.DefaultSymbolInfo.Defaults);
        // The comparator works on serialized state, so a loaded copy compares unchanged, while
        // renaming a strategy counts as a change.
        Assert.False(new ObjectsThroughSerializeComparator(manager.SerializeState).IsChanged(loaded.SerializeState));

        var before = new ObjectsThroughSerializeComparator(manager.SerializeState);
        Assert.False(before.IsChanged(manager.SerializeState));
        manager.Strategies[0].Name = "Gamma";
        Assert.True(before.IsChanged(manager.SerializeState));
    }

    [Fact]
    public void SettingsAreKeptAndApplied()
    {
        PortfolioManager manager = Manager("A");
        const string key = @"Software\MCPortfolio";
        // Deleting the stored value makes DefaultDataFeed fall back to its built-in default.
        Registry.CurrentUser.CreateSubKey(key).DeleteValue("DefaultDataFeed", false);
        Assert.Equal("Interactive Brokers", PortfolioManager.DefaultDataFeed);

        SymbolDictionary.Add("ES", "eSignal");
        var symbol = new Instrument { SessionType = 2 };
        new CSymbolNameParser(manager).Parse("ES", ref symbol);
        // Parse stores the symbol as the default with SessionType reset to 0, and stores its data
        // feed as DefaultDataFeed.
        Assert.Equal(0, manager.DefaultSymbolInfo.Defaults.SessionType);
        symbol.SessionType = 0;
        Assert.Equal(symbol, manager.DefaultSymbolInfo.Defaults);
        Assert.Equal("eSignal", PortfolioManager.DefaultDataFeed);
        // The stored value is deleted again so later tests see the default feed.
        Registry.CurrentUser.CreateSubKey(key).DeleteValue("DefaultDataFeed", false);

        // Cleared so the assertions show that ApplyResolveParams assigns the manager's own
        // objects.
        EngineSettings.Symbols = null;
        EngineSettings.Portfolio = null;
        ((PortfolioManagerHost)manager).ApplyResolveParams();
        Assert.Same(manager.SymbolsCommonSettings, EngineSettings.Symbols);
        Assert.Same(manager.PortfolioProperties, EngineSettings.Portfolio);

        DataServer.AllowSwitch = true;
        manager.ServerMode = DataServerMode.Online;
        Assert.Equal(DataServerMode.Online, DataServer.Mode);
        DataServer.AllowSwitch = false;
        // With switching disallowed, setting ServerMode throws and the data server stays Online.
        Assert.Throws<ChangeServerModeException>(() => manager.ServerMode = DataServerMode.Offline);
        Assert.Equal(DataServerMode.Online, DataServer.Mode);
        // DataServer settings are static and shared by every test, so switching is allowed again
        // here.
        DataServer.AllowSwitch = true;
    }
}
