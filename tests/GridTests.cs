/*
 * Exercises the symbol grid commands of a PortfolioManager against the host stubs. Each test
 * builds strategies' grids from comma-separated rows and sets the host's grid or list selection.
 * It then runs commands fetched by CommandID, or drag commands from CreateDynamicCommand, and
 * checks the grid text and what HostLog recorded. The symbol dialog answers SymbolDialog.Picked,
 * and a null there counts as a cancel. Grids have columns 0 to 9. Column 0 holds the row's
 * tradeable symbol and the others hold informational symbols, as the removal and insert results
 * below show.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HostStubs;
using PMAdapterInterface;
using PMAdapterInterface.commands;
using PMAdapterInterface.portfolio;
using PortfolioManagerAdapter.portfolio;
using PortfolioManagerAdapter.portfolio.commands;
using PowerLanguage;
using Xunit;

public class GridTests
{
    /// <summary>
    /// Defaults to a five-minute resolution, so Sym("MSFT") equals a grid cell only when that cell
    /// also holds five minutes.
    /// </summary>
    private static Instrument Sym(string name, uint size = 5, EResolution type = EResolution.Minute) =>
        new Instrument(name) { Resolution = new Resolution { Size = size, Type = type } };

    /// <summary>
    /// Ranges are owned by a strategy index. Their ToString, as asserted below, reads like
    /// "0:R0C0-R0C9", or "0:R0C1" for a single cell.
    /// </summary>
    private static GridRangeOwned Cells(int id, int r0, int c0, int r1, int c1) =>
        new GridRangeOwned(id, new GridRange(new GridRC(r0, c0), new GridRC(r1, c1)));

    private static GridRangeOwned Cell(int id, int r, int c) => Cells(id, r, c, r, c);

    /// <summary>
    /// A whole row, columns 0 to 9. The insert test shows that filling these ten columns leaves a
    /// row with no free column.
    /// </summary>
    private static GridRangeOwned Row(int id, int r) => Cells(id, r, 0, r, 9);

    /// <summary>
    /// Builds a selection used as the source or drop target of a drag command, apart from the
    /// host's own env.Symbols selection.
    /// </summary>
    private static SymbolSelection Context(params GridRangeOwned[] ranges)
    {
        var context = new SymbolSelection();
        context.Set(ranges);
        return context;
    }

    // A new portfolio whose strategies' grids hold the given rows ("MSFT,SPX" = columns 0 and 1).
    private static (HostEnvironment env, PortfolioManager pm) Start(params string[][] grids)
    {
        // The stubs are static, so the log, clipboard, file name and picks are reset for each
        // test.
        HostLog.Clear();
        HostClipboard.Clear();
        HostDialogs.FileName = null;
        SymbolDialog.Picked = new List<Instrument>();
        var env = new HostEnvironment();
        var pm = new PortfolioManager(env);
        // A new portfolio already has strategy 0, so strategies are added only from index 1. An
        // empty grids array leaves strategy 0 with no rows.
        for (int id = 0; id < grids.Length; id++)
        {
            if (id > 0)
            {
                pm.Strategies.AddStrategy("S" + id);
            }
            for (int r = 0; r < grids[id].Length; r++)
            {
                string[] names = grids[id][r].Split(',');
                for (int c = 0; c < names.Length; c++)
                {
                    // An empty name leaves that cell empty, so ",W" has nothing in column 0 and
                    // "A,X,,Y" keeps column 2 empty.
                    if (names[c] != "")
                    {
                        pm.Strategies[id].Grid.Symbols[r, c] = Sym(names[c]);
                    }
                }
            }
        }
        return (env, pm);
    }

    private static string Grid(PortfolioManager pm, int id = 0)
    {
        ISymbolsGrid g = pm.Strategies[id].Grid;
        // Skips the last row, which is an empty trailing row: two inserted symbols give RowCount
        // 3. Empty cells give empty names and trailing commas are trimmed, so "A,X,,Y" keeps its
        // inner gap.
        return string.Join("|", Enumerable.Range(0, g.RowCount - 1).Select(r =>
            string.Join(",", Enumerable.Range(0, g.ColumnCount).Select(c => g.Symbols[r, c].Name)).TrimEnd(',')));
    }

    private static ICommand Cmd(PortfolioManager pm, CommandID id)
    {
        // UpdateState runs before the command is handed back, so Enabled reflects the selection
        // set just before.
        ICommand cmd = pm.Commands.GetCommand(id);
        cmd.UpdateState();
        return cmd;
    }

    [Fact]
    public void InsertTradeableSymbolAddsThePickedSymbolsAsRows()
    {
        var (env, pm) = Start(new string[0]);
        // The insert acts on strategy 0's selected list. The dialog is logged at page 1 on an
        // empty list, and its two picks become rows 0 and 1.
        env.SymbolList.Set(0);
        SymbolDialog.Picked = new List<Instrument> { Sym("MSFT"), Sym("AAPL") };

        ICommand cmd = Cmd(pm, CommandID.InstrInsert);
        Assert.True(cmd.Enabled);
        cmd.Do();

        Assert.Equal("MSFT|AAPL", Grid(pm));
        Assert.Equal(3, pm.Strategies[0].Grid.RowCount);
        Assert.Contains("symbol dialog page 1 on []: MSFT, AAPL", HostLog.Lines);
    }

    [Fact]
    public void InsertInformationalSymbolFillsTheNextFreeColumn()
    {
        var (env, pm) = Start(new[] { "MSFT" });
        // With row 0 selected, each informational insert takes the first empty column: SPX lands
        // in column 1, then IBM in column 2.
        env.Symbols.Set(Row(0, 0));
        SymbolDialog.Picked = new List<Instrument> { Sym("SPX") };

        Cmd(pm, CommandID.SignalInstrInsert).Do();
        SymbolDialog.Picked = new List<Instrument> { Sym("IBM") };
        Cmd(pm, CommandID.SignalInstrInsert).Do();
        Assert.Equal("MSFT,SPX,IBM", Grid(pm));

        // Filling columns 3 to 9 leaves row 0 with no free column, so the insert turns disabled.
        for (int c = 3; c < 10; c++)
        {
            pm.Strategies[0].Grid.Symbols[0, c] = Sym("GE");
        }
        Assert.False(Cmd(pm, CommandID.SignalInstrInsert).Enabled);
    }

    [Fact]
    public void FormatCommandsAndManualEditWriteTheSelectedCells()
    {
        var (env, pm) = Start(new[] { "MSFT", "AAPL" });
        ISymbolsGridSymbols symbols = pm.Strategies[0].Grid.Symbols;
        // Both cells of row 0 are selected, but only column 0 holds a symbol. The dialog opens on
        // [MSFT] at page 0, and InstrFormat writes back only the first pick, leaving column 1
        // empty.
        env.Symbols.Set(Cells(0, 0, 0, 0, 1));
        SymbolDialog.Picked = new List<Instrument> { Sym("MSFT", 15), Sym("SPX", 15) };

        Cmd(pm, CommandID.InstrFormat).Do();
        Assert.Equal(Sym("MSFT", 15), symbols[0, 0]);
        Assert.True(symbols[0, 1].Empty);
        Assert.Contains("symbol dialog page 0 on [MSFT]: MSFT, SPX", HostLog.Lines);

        // With the same two picks still set, InstrFormatAdd also writes SPX into column 1.
        Cmd(pm, CommandID.InstrFormatAdd).Do();
        Assert.Equal(Sym("SPX", 15), symbols[0, 1]);

        env.Symbols.Set(Row(0, 1));
        SymbolDialog.Picked = new List<Instrument> { Sym("AAPL", 1, EResolution.Day) };
        Cmd(pm, CommandID.TradeableSymbolFormat).Do();
        Assert.Equal(Sym("AAPL", 1, EResolution.Day), symbols[1, 0]);

        // A null pick is a cancel, and the cell keeps its last format.
        SymbolDialog.Picked = null;
        Cmd(pm, CommandID.TradeableSymbolFormat).Do();
        Assert.Equal(Sym("AAPL", 1, EResolution.Day), symbols[1, 0]);

        // The name must be in SymbolDictionary for manual text to parse. "AAPL(1 day)" then sets
        // both the name and a one-day resolution in the selected cell (1,2).
        SymbolDictionary.Add("AAPL");
        env.Symbols.Set(Cell(0, 1, 2));
        Cmd(pm, CommandID.InstrManualEdit).Do("AAPL(1 day)");
        Assert.Equal("AAPL", symbols[1, 2].Name);
        Assert.Equal(new Resolution { Size = 1, Type = EResolution.Day }, symbols[1, 2].Resolution);
    }

    [Fact]
    public void ManualEditTextThatDoesNotParseOpensTheDialogOnWhatWasParsed()
    {
        var (env, pm) = Start(new[] { "MSFT" });
        // Only MSFT is known, so "XYZ(1 day)" fails on its name. The log shows the dialog opened
        // on page 1 with XYZ, and its pick is written to the cell.
        SymbolDictionary.Add("MSFT");
        env.Symbols.Set(Cell(0, 0, 1));
        SymbolDialog.Picked = new List<Instrument> { Sym("IBM") };

        Cmd(pm, CommandID.InstrManualEdit).Do("XYZ(1 day)");
        Assert.Contains("symbol dialog page 1 on [XYZ]: IBM", HostLog.Lines);
        Assert.Equal(Sym("IBM"), pm.Strategies[0].Grid.Symbols[0, 1]);

        SymbolDialog.Picked = null;
        // Here the name parses but the resolution does not. The dialog opens on page 0, and
        // cancelling leaves IBM in place.
        Cmd(pm, CommandID.InstrManualEdit).Do("MSFT(five minute)");
        Assert.Contains("symbol dialog page 0 on [MSFT]: cancelled", HostLog.Lines);
        Assert.Equal(Sym("IBM"), pm.Strategies[0].Grid.Symbols[0, 1]);
    }

    [Fact]
    public void RemoveAndClearDeleteRowsAndEmptyCells()
    {
        var (env, pm) = Start(new[] { "A,X", "B", "C", "D" });
        // Selects row 0 plus rows 2 to 4, where row 4 is the empty trailing row of the four-row
        // grid. Removal leaves only B.
        env.Symbols.Set(Row(0, 0), Cells(0, 2, 0, 4, 9));
        ICommand remove = Cmd(pm, CommandID.InstrRemove);
        Assert.True(remove.Enabled);
        remove.Do();
        Assert.Equal("B", Grid(pm));

        env.Symbols.Set(Cells(0, 0, 0, 1, 9));
        // Clearing both remaining rows empties B without deleting any rows, so RowCount stays 2.
        Cmd(pm, CommandID.ClearInstrument).Do();
        Assert.Equal("", Grid(pm));
        Assert.Equal(2, pm.Strategies[0].Grid.RowCount);

        // With only column 0 of the empty trailing row selected, SignalInstrRemove is disabled.
        env.Symbols.Set(Cell(0, 1, 0));
        Assert.False(Cmd(pm, CommandID.SignalInstrRemove).Enabled);
    }

    [Fact]
    public void RemoveTradeableSymbolDeletesOnlyRangesFromColumnZero()
    {
        var (env, pm) = Start(new[] { "A,X", "B,Y", "C" });
        // Row 2 starts at column 0 and is removed. The single cell (1,1) does not start at column
        // 0, so Y stays.
        env.Symbols.Set(Row(0, 2), Cell(0, 1, 1));
        // Built directly rather than through Commands. Here the return value of UpdateState gives
        // the enabled state.
        var cmd = new RemoveTradeableSymbolCmd(pm);
        Assert.True(cmd.UpdateState());
        cmd.Do();
        Assert.Equal("A,X|B,Y", Grid(pm));
    }

    [Fact]
    public void MoveCommandsSwapWithTheNeighbourAndSelectAgain()
    {
        var (env, pm) = Start(new[] { "A,X,,Y", "B", "C" });
        // InstrUp swaps row 1 with row 0 and the selection follows to the whole of row 0.
        // InstrDown then moves B back to row 1.
        env.Symbols.Set(Row(0, 1));
        Cmd(pm, CommandID.InstrUp).Do();
        Assert.Equal("B|A,X,,Y|C", Grid(pm));
        Assert.Equal("0:R0C0-R0C9", env.Symbols.Items.Single().ToString());

        Cmd(pm, CommandID.InstrDown).Do();
        Assert.Equal("A,X,,Y|B|C", Grid(pm));
        // Lets the host take control back, as it would between user actions, before the selection
        // is replaced.
        env.DoEvents();

        // Y sits in column 3 with column 2 empty. Moving it up skips the gap and swaps it with X
        // in column 1, and the selection follows to R0C1.
        env.Symbols.Set(Cell(0, 0, 3));
        Cmd(pm, CommandID.SignalInstrUp).Do();
        Assert.Equal("A,Y,,X|B|C", Grid(pm));
        Assert.Equal("0:R0C1", env.Symbols.Items.Single().ToString());

        ICommand down = Cmd(pm, CommandID.SignalInstrDown);
        Assert.True(down.Enabled);
        down.Do();
        Assert.Equal("A,X,,Y|B|C", Grid(pm));
        Assert.Equal("0:R0C3", env.Symbols.Items.Single().ToString());
        // Back in column 3, Y has no filled cell after it in the row, so moving down is disabled.
        Assert.False(Cmd(pm, CommandID.SignalInstrDown).Enabled);
    }

    [Fact]
    public void CopiedCellsAndListsArePastedAtTheTarget()
    {
        var (env, pm) = Start(new[] { "MSFT,SPX", "AAPL" }, new[] { "IBM" });
        env.SymbolList.Set(0);
        // Copying strategy 0's list and pasting it on strategy 1's list appends its rows after
        // IBM.
        Cmd(pm, CommandID.CopyInstrumentList).Do();
        env.SymbolList.Set(1);
        Cmd(pm, CommandID.PasteInstrumentList).Do();
        Assert.Equal("IBM|MSFT,SPX|AAPL", Grid(pm, 1));

        env.Symbols.Set(Cell(0, 0, 1));
        // A single copied cell (SPX) pasted on strategy 1's row 0 lands in column 1, beside IBM.
        Cmd(pm, CommandID.CopySignalHorizontal).Do();
        env.Symbols.Set(Row(1, 0));
        Cmd(pm, CommandID.PasteTradeableSymbol).Do();
        Assert.Equal("IBM,SPX|MSFT,SPX|AAPL", Grid(pm, 1));

        // Pasting that one cell over a one-row, two-cell range writes SPX into both cells.
        env.Symbols.Set(Cells(1, 2, 1, 2, 2));
        Cmd(pm, CommandID.PasteGrid).Do();
        Assert.Equal("IBM,SPX|MSFT,SPX|AAPL,SPX,SPX", Grid(pm, 1));

        // The 2x2 block copied from strategy 0 is refused on a 1x2 target. A single target cell is
        // accepted as the block's top-left corner: at column 9 only the block's first column fits,
        // and it fills rows 3 and 4.
        env.Symbols.Set(Cells(0, 0, 0, 1, 1));
        Cmd(pm, CommandID.CopyGrid).Do();
        env.Symbols.Set(Cells(1, 0, 0, 0, 1));
        Assert.False(Cmd(pm, CommandID.PasteGrid).Enabled);
        env.Symbols.Set(Cell(1, 3, 9));
        Cmd(pm, CommandID.PasteGrid).Do();
        Assert.Equal("IBM,SPX|MSFT,SPX|AAPL,SPX,SPX|,,,,,,,,,MSFT|,,,,,,,,,AAPL", Grid(pm, 1));
    }

    [Fact]
    public void InstrumentListIsExportedAndImported()
    {
        var (env, pm) = Start(new[] { "MSFT,SPX", "AAPL" });
        SymbolDictionary.Add("IBM");
        string file = Path.GetTempFileName();
        // FileName answers the file dialog for both the export and the import.
        HostDialogs.FileName = file;
        env.Symbols.Set(Cell(0, 0, 0));

        // Export writes each row's tradeable symbol followed by a comma. The informational SPX is
        // not written.
        Cmd(pm, CommandID.ExportInstrumentList).Do();
        Assert.Equal(new[] { "MSFT,", "AAPL," }, File.ReadAllLines(file));

        File.WriteAllLines(file, new[] { "IBM,", "GE," });
        // Import appends the file's rows after the existing ones.
        Cmd(pm, CommandID.ImportInstrumentList).Do();
        Assert.Equal("MSFT,SPX|AAPL|IBM|GE", Grid(pm));

        // An empty line or a 32-character name makes the whole file rejected with a message box.
        // Even its valid IBM line is not added, and the log is cleared each round so only that
        // round's message counts.
        foreach (string bad in new[] { "", new string('A', 32) + "," })
        {
            HostLog.Clear();
            File.WriteAllLines(file, new[] { "IBM,", bad });
            Cmd(pm, CommandID.ImportInstrumentList).Do();
            Assert.Contains("MessageBox: Incorrect file format", HostLog.Lines);
            Assert.Equal("MSFT,SPX|AAPL|IBM|GE", Grid(pm));
        }
        File.Delete(file);
    }

    [Fact]
    public void DraggedRowsMoveToTheDropRowAndAreSelected()
    {
        var (env, pm) = Start(new[] { "A,X", "B", "C", "D" });
        // With whole rows 0 and 1 as the source, the command created is the tradeable-symbol drag.
        IDynamicCommand cmd = pm.Commands.CreateDynamicCommand(CommandID.SignalFormatDraft, Context(Cells(0, 0, 0, 1, 9)));
        Assert.IsType<DragNDropTradeableSymbolCmd>(cmd);

        // A filled row's cell allows left, over and right. The empty trailing row 4 allows only
        // left, and row 5, past the grid, allows none.
        Assert.Equal(DropDirection.left | DropDirection.over | DropDirection.right, cmd.GetDropDirection(Context(Cell(0, 3, 2))));
        Assert.Equal(DropDirection.left, cmd.GetDropDirection(Context(Cell(0, 4, 0))));
        Assert.Equal(DropDirection.none, cmd.GetDropDirection(Context(Cell(0, 5, 0))));
        // Dropping right of row 3 moves A and B after D, and the moved rows 2 and 3 become the
        // selection.
        cmd.Do(Context(Cell(0, 3, 2)), DropDirection.right);

        Assert.Equal("C|D|A,X|B", Grid(pm));
        Assert.Equal("0:R2C0-R3C9", env.Symbols.Items.Single().ToString());
    }

    [Fact]
    public void DraggedInformationalSymbolMovesBesideOrOverTheDropCell()
    {
        var (env, pm) = Start(new[] { "A,X,Y", "B,Z" });
        // A single informational cell (Y in column 2) as the source yields the
        // informational-symbol drag.
        IDynamicCommand cmd = pm.Commands.CreateDynamicCommand(CommandID.SignalPromoteToPriced, Context(Cell(0, 0, 2)));
        Assert.IsType<DragNDropInformationSymbolCmd>(cmd);

        Assert.Equal(DropDirection.right, cmd.GetDropDirection(Context(Cell(0, 1, 1))));
        // Dropped right of Z, Y leaves row 0 and takes column 2 of row 1, which becomes the
        // selection.
        cmd.Do(Context(Cell(0, 1, 1)), DropDirection.right);
        Assert.Equal("A,X|B,Z,Y", Grid(pm));
        Assert.Equal("0:R1C2", env.Symbols.Items.Single().ToString());

        cmd = pm.Commands.CreateDynamicCommand(CommandID.SignalFormatWatch, Context(Cell(0, 1, 2)));
        // Dropped over the empty column 7 of row 0, Y is stored in column 2, the first empty
        // column, rather than in column 7.
        cmd.Do(Context(Cell(0, 0, 7)), DropDirection.over);
        Assert.Equal("A,X,Y|B,Z", Grid(pm));
    }

    [Fact]
    public void DropPlacesForAnInformationalSymbol()
    {
        var (env, pm) = Start(new[] { "A,X,,Y", ",W", "B,Z" });
        IDynamicCommand cmd = pm.Commands.CreateDynamicCommand(CommandID.PMMSignalFormatDraft, Context(Cell(0, 0, 3)));

        // Y's own cell allows both sides, while X allows only its right. An empty cell in a row
        // with a tradeable symbol allows only over. Column 0, row 1 (whose column 0 is empty) and
        // the trailing row allow none.
        Assert.Equal(DropDirection.left | DropDirection.right, cmd.GetDropDirection(Context(Cell(0, 0, 3))));
        Assert.Equal(DropDirection.right, cmd.GetDropDirection(Context(Cell(0, 0, 1))));
        Assert.Equal(DropDirection.over, cmd.GetDropDirection(Context(Cell(0, 2, 9))));
        Assert.Equal(DropDirection.none, cmd.GetDropDirection(Context(Cell(0, 2, 0))));
        Assert.Equal(DropDirection.none, cmd.GetDropDirection(Context(Cell(0, 1, 2))));
        Assert.Equal(DropDirection.none, cmd.GetDropDirection(Context(Cell(0, 3, 1))));

        // A command the host reports as disabled yields no drag command at all.
        env.DisabledCommands.Add(CommandID.PMMSignalFormatDraft);
        Assert.Null(pm.Commands.CreateDynamicCommand(CommandID.PMMSignalFormatDraft, Context(Cell(0, 0, 3))));
        // A drag from W, in the row whose column 0 is empty, throws instead of returning a
        // command.
        Assert.Throws<InvalidOperationException>(() =>
            pm.Commands.CreateDynamicCommand(CommandID.SignalFormatDraft, Context(Cell(0, 1, 1))));
    }
}
