/*
 * Each test gets a new instance with a fresh HostEnvironment and a portfolio of two strategies, 0
 * and the added "Second". Commands are driven through the host's selections: SignalList for whole
 * lists, Signals for strategy:index pairs and Strategies for a strategy. The StrategyDialogs stub
 * answers and logs the add, PMM and strategy dialogs. Results are read back as signal names per
 * strategy and as the host's selection text.
 */
using System;
using System.Linq;
using HostStubs;
using PMAdapterInterface;
using PMAdapterInterface.commands;
using PMAdapterInterface.environment;
using PortfolioManagerAdapter.portfolio;
using Xunit;

// Signal commands, the PMM signal, the strategy dialogs and signal drag and drop.
public class SignalTests
{
    /// <summary>
    /// xUnit builds the class once per test, so this environment is never shared between tests.
    /// </summary>
    private readonly HostEnvironment m_env = new HostEnvironment();
    private readonly PortfolioManager m_pm;

    public SignalTests()
    {
        HostLog.Clear();
        HostClipboard.Clear();
        StrategyDialogs.Clear();
        m_pm = new PortfolioManager(m_env);
        // Adds a second strategy so that signals can be moved and pasted between two strategies.
        m_pm.Strategies.AddStrategy("Second");
    }

    // The host gets control back between user actions: requested selections take effect.
    private ICommand Command(CommandID id)
    {
        m_env.DoEvents();
        ICommand cmd = m_pm.Commands.GetCommand(id);
        // UpdateState follows DoEvents, so Enabled is judged on the selection the previous command
        // left.
        cmd.UpdateState();
        return cmd;
    }

    // Adds signals as the host does: SignalAdd on the strategy's signal list, the dialog answering them.
    private void Add(int strategy, params string[] names)
    {
        StrategyDialogs.Signals = names;
        m_env.SignalList.Set(strategy);
        Command(CommandID.SignalAdd).Do();
        // Signals is reset after the command, so a later SignalAdd adds nothing unless a test sets
        // names.
        StrategyDialogs.Signals = new string[0];
    }

    private string Names(int strategy)
    {
        ISignalsCollection_inner signals = ((Strategy)m_pm.Strategies[strategy]).SignalsInner;
        // Every read also checks that each signal's RealIndex equals its position, so moves and
        // removals must renumber the signals.
        Assert.All(Enumerable.Range(0, signals.Count), i => Assert.Equal(i, signals.Get(i).RealIndex));
        return string.Join(",", Enumerable.Range(0, signals.Count).Select(i => ((Signal)signals.Get(i)).Name));
    }

    /// <summary>
    /// Items print as strategy:index, joined by spaces.
    /// </summary>
    private string Selected() => string.Join(" ", m_env.Signals.Items);

    private static SignalSelection Signals(params SignalIdOwned[] ids)
    {
        var sel = new SignalSelection();
        sel.Set(ids);
        return sel;
    }

    private static SignalListSelection List(int strategy)
    {
        var sel = new SignalListSelection();
        sel.Set(strategy);
        return sel;
    }

    [Fact]
    public void SignalAddAppendsTheDialogsSignalsToTheSelectedStrategy()
    {
        Add(1, "MACD LE", "MACD SE");

        Assert.Equal("MACD LE,MACD SE", Names(1));
        Assert.Equal("", Names(0));
        Assert.Contains("add signals dialog: Second + MACD LE, MACD SE", HostLog.Lines);
    }

    [Fact]
    public void SignalRemoveDeletesTheSelectedSignals()
    {
        Add(0, "A", "B", "C");
        // The entry with a null index removes nothing, so only A and C go.
        m_env.Signals.Set(new SignalIdOwned(0, 0), new SignalIdOwned(0, 2), new SignalIdOwned(0, null));

        ICommand remove = Command(CommandID.SignalRemove);
        Assert.True(remove.Enabled);
        remove.Do();

        Assert.Equal("B", Names(0));
    }

    [Fact]
    public void SignalFormatOpensTheHostDialogForTheSelectedSignal()
    {
        Add(0, "A", "B");
        m_env.Signals.Set(new SignalIdOwned(0, 1));

        ICommand format = Command(CommandID.SignalFormat);
        Assert.True(format.Enabled);
        format.Do();

        Assert.Contains("format signal dialog: B", HostLog.Lines);
    }

    [Fact]
    public void SignalUpAndDownMoveTheSignalAndSelectItAgain()
    {
        Add(0, "A", "B", "C");
        m_env.Signals.Set(new SignalIdOwned(0, 1));

        // B moves to the top and stays selected at 0:0, and a further move up is disabled there.
        Command(CommandID.SignalUp).Do();
        Assert.Equal("B,A,C", Names(0));
        Assert.Equal("0:0", Selected());
        Assert.False(Command(CommandID.SignalUp).Enabled);

        // Two moves down take B to the end, where moving down is disabled.
        Command(CommandID.SignalDown).Do();
        Command(CommandID.SignalDown).Do();
        Assert.Equal("A,C,B", Names(0));
        Assert.Equal("0:2", Selected());
        Assert.False(Command(CommandID.SignalDown).Enabled);
    }

    [Fact]
    public void CopySignalAndCopySignalListPasteIntoAnotherStrategy()
    {
        Add(0, "A", "B");
        Add(1, "X");
        m_env.Signals.Set(new SignalIdOwned(0, 1));
        Command(CommandID.CopySignal).Do();
        m_env.SignalList.Set(1);
        // Pasting a copied signal on strategy 1's list replaces its X with B.
        Command(CommandID.PasteSignal).Do();
        Assert.Equal("B", Names(1));

        m_env.SignalList.Set(0);
        // A copied list replaces the target's signals and leaves the source as it was.
        Command(CommandID.CopySignalList).Do();
        m_env.SignalList.Set(1);
        Command(CommandID.PasteSignal).Do();
        Assert.Equal("A,B", Names(1));
        Assert.Equal("A,B", Names(0));
        // Two SignalsUpdated events are recorded in all, counting the earlier signal additions.
        Assert.Equal(2, m_env.Events.Count(e => e.Id == EventsID.SignalsUpdated));
    }

    [Fact]
    public void OpenSignalAsksTheEditorToOpenTheSelectedSignal()
    {
        Add(1, "A", "B");
        m_env.Signals.Set(new SignalIdOwned(1, 1));

        Command(CommandID.OpenSignal).Do();

        Assert.Contains("editor: open B", HostLog.Lines);
    }

    [Fact]
    public void PMMSignalIsSelectedFormattedAndRemoved()
    {
        PortfolioManagerHost host = m_pm;
        // No PMM signal is ready before SelectPMMSignals, so format and remove start disabled.
        Assert.False(host.PMMSignalReady);
        Assert.False(Command(CommandID.FormatPMMSignal).Enabled);
        Assert.False(Command(CommandID.RemovePMMSignal).Enabled);

        // The PMM dialog's answer becomes PMMSignal and makes it ready.
        StrategyDialogs.PMMSignal = "MM Portfolio";
        Command(CommandID.SelectPMMSignals).Do();
        Assert.Equal("MM Portfolio", m_pm.PMMSignal);
        Assert.True(host.PMMSignalReady);

        Command(CommandID.FormatPMMSignal).Do();
        Assert.Contains("format PMM signal dialog: MM Portfolio", HostLog.Lines);

        // Removing clears the signal and disables removal again.
        Command(CommandID.RemovePMMSignal).Do();
        Assert.Null(m_pm.PMMSignal);
        Assert.False(host.PMMSignalReady);
        Assert.False(Command(CommandID.RemovePMMSignal).Enabled);
    }

    [Fact]
    public void StrategyDialogOpensOnItsPageAndAChangeFiresTheStrategyChange()
    {
        // The dialog works on the strategy selected in Strategies. StrategyProperties opens page
        // 0, and the new name raises one eStrategyChange for strategy 1.
        m_env.Strategies.Set(1);
        StrategyDialogs.StrategyName = "Trend";
        Command(CommandID.StrategyProperties).Do();

        Assert.Contains("format strategy dialog: Second, page 0", HostLog.Lines);
        Assert.Equal("Trend", m_pm.Strategies[1].Name);
        var change = m_env.Events.Where(e => e.Id == EventsID.eStrategyChange).Select(e => e.Data.ToString());
        Assert.Equal(new[] { "Cell_Change 1" }, change);

        m_env.Events.Clear();
        // With no new name, StrategySignal opens page 1 and raises no event.
        StrategyDialogs.StrategyName = null;
        Command(CommandID.StrategySignal).Do();
        Assert.Contains("format strategy dialog: Trend, page 1", HostLog.Lines);
        Assert.Empty(m_env.Events);
    }

    [Fact]
    public void DraggedSignalMovesWithinItsStrategyAndToAnother()
    {
        Add(0, "A", "B", "C");
        Add(1, "X");
        m_env.Signals.Set(new SignalIdOwned(0, 0));
        IDynamicCommand drag = m_pm.Commands.CreateDynamicCommand(CommandID.SignalFormatDraft, m_env.Signals);

        // Dropped right of C, A moves to the end and is selected at its new index.
        SignalSelection target = Signals(new SignalIdOwned(0, 2));
        Assert.Equal(DropDirection.left | DropDirection.right, drag.GetDropDirection(target));
        drag.Do(target, DropDirection.right);
        Assert.Equal("B,C,A", Names(0));
        Assert.Equal("0:2", Selected());

        // A new drag reads the current selection, which is now 0:2.
        drag = m_pm.Commands.CreateDynamicCommand(CommandID.SignalFormatDraft, m_env.Signals);
        // Over strategy 1's list, the signal is appended there and the selection moves with it.
        Assert.Equal(DropDirection.over, drag.GetDropDirection(List(1)));
        drag.Do(List(1), DropDirection.over);
        Assert.Equal("B,C", Names(0));
        Assert.Equal("X,A", Names(1));
        Assert.Equal("1:1", Selected());
    }

    [Fact]
    public void DraggedSignalListMovesToAnotherStrategyButNotOntoItself()
    {
        Add(0, "A", "B");
        Add(1, "X");
        IDynamicCommand drag = m_pm.Commands.CreateDynamicCommand(CommandID.SignalFormatWatch, List(0));

        // A list cannot be dropped on itself: there is no direction, and Do throws, leaving A,B
        // unchanged.
        Assert.Equal(DropDirection.none, drag.GetDropDirection(List(0)));
        Assert.Throws<InvalidOperationException>(() => drag.Do(List(0), DropDirection.over));
        Assert.Equal("A,B", Names(0));

        var strategies = new StrategySelection();
        strategies.Set(1);
        // A strategy selection is also a valid target. The drop moves every signal and selects
        // strategy 1's list.
        Assert.Equal(DropDirection.over, drag.GetDropDirection(strategies));
        drag.Do(List(1), DropDirection.over);
        Assert.Equal("", Names(0));
        Assert.Equal("X,A,B", Names(1));
        Assert.Equal(new[] { 1 }, m_env.SignalList.Items);
    }

    // Several dragged signals keep their order, and each lands where the drop was aimed, when the
    // earlier drops renumber the signals around it.
    [Fact]
    public void DraggingSeveralSignalsKeepsTheirOrder()
    {
        Add(0, "A", "B", "C", "D", "E");
        Add(1, "X", "Y");
        m_env.Signals.Set(new SignalIdOwned(0, 1), new SignalIdOwned(0, 2));
        // B and C, dropped right of E, keep their order and stay selected at their new indexes 3
        // and 4.
        m_pm.Commands.CreateDynamicCommand(CommandID.SignalFormatDraft, m_env.Signals)
            .Do(Signals(new SignalIdOwned(0, 4)), DropDirection.right);
        Assert.Equal("A,D,E,B,C", Names(0));
        Assert.Equal("0:3 0:4", Selected());

        m_env.Signals.Set(new SignalIdOwned(0, 0), new SignalIdOwned(0, 4));
        // A and C come from both ends of strategy 0 and land before Y in strategy 1 in their
        // original order, even though removing A shifts C's index.
        m_pm.Commands.CreateDynamicCommand(CommandID.SignalFormatDraft, m_env.Signals)
            .Do(Signals(new SignalIdOwned(1, 1)), DropDirection.left);
        Assert.Equal("D,E,B", Names(0));
        Assert.Equal("X,A,C,Y", Names(1));
        Assert.Equal("1:1 1:2", Selected());
    }

    // The enabled states the signal commands rest on: one signal list to add to, one real signal to
    // format.
    [Fact]
    public void SignalCommandsNeedTheirSelection()
    {
        // SignalAdd needs exactly one signal list selected: two lists or none disable it.
        m_env.SignalList.Set(0, 1);
        Assert.False(Command(CommandID.SignalAdd).Enabled);
        m_env.SignalList.Set();
        Assert.False(Command(CommandID.SignalAdd).Enabled);

        Add(0, "A", "B");
        // SignalFormat needs exactly one signal that has a real index. Two signals, or one null
        // index, disable it.
        m_env.Signals.Set(new SignalIdOwned(0, 0), new SignalIdOwned(0, 1));
        Assert.False(Command(CommandID.SignalFormat).Enabled);
        m_env.Signals.Set(new SignalIdOwned(0, null));
        Assert.False(Command(CommandID.SignalFormat).Enabled);
    }
}
