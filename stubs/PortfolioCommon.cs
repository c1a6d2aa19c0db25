// Stands in for the host's common portfolio library (PortfolioCommon and its sub-namespaces): command
// bases, selection and grid helpers, the clipboard buffers and the save dialog.
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using HostStubs;
using PMAdapterInterface.commands;
using PMAdapterInterface.environment;
using PMAdapterInterface.portfolio;

namespace PortfolioCommon
{
    public abstract class BaseCommand : ICommand, IDisposable
    {
        protected bool m_enabled;
        protected IEnvironment m_environment;
        private readonly List<ChangesCategory> m_categories = new List<ChangesCategory>();
        private bool m_in_do;

        protected BaseCommand(IEnvironment env)
        {
            m_environment = env;
        }

        // The environment changes after which the host asks the command to update its state.
        public IReadOnlyList<ChangesCategory> ChangeCategories => m_categories;

        protected void AddChangeCategory(ChangesCategory category) => m_categories.Add(category);

        public virtual bool Enabled => m_enabled;

        public virtual bool UpdateState() => false;

        // A run without a command id gets a new one; a command overriding neither Do() nor
        // DoCmdID(int) has no action.
        public virtual void Do()
        {
            if (m_in_do)
            {
                throw new InvalidOperationException("no action");
            }
            m_in_do = true;
            try
            {
                DoCmdID(BugSlayerClientNET.IDSGeneratorNet.nextCmdID());
            }
            finally
            {
                m_in_do = false;
            }
        }

        public virtual void Do(object data) => Do();

        public virtual void DoCmdID(int cmdID) => Do();

        public virtual void DoCmdID(int cmdID, object data) => Do(data);

        public virtual void Do(int cmdID, object ctx) => DoCmdID(cmdID, ctx);

        public void Refresh() => UpdateState();

        public virtual void Dispose()
        {
        }
    }

    // One command made of several: enabled when any part is, runs every enabled part.
    public class AggCommand : BaseCommand
    {
        private readonly List<BaseCommand> m_commands = new List<BaseCommand>();

        public AggCommand(IEnvironment env) : base(env)
        {
        }

        public void AddCmd(BaseCommand cmd) => m_commands.Add(cmd);

        public override bool Enabled => m_commands.Any(c => c.Enabled);

        public override bool UpdateState()
        {
            bool old = m_enabled;
            m_commands.ForEach(c => c.UpdateState());
            m_enabled = Enabled;
            return old != m_enabled;
        }

        public override void Do() => m_commands.Where(c => c.Enabled).ToList().ForEach(c => c.Do());

        public override void Dispose()
        {
            m_commands.ForEach(c => c.Dispose());
            m_commands.Clear();
        }
    }

    public abstract class CommandsCollectionBase : ICommandsCollection, IDisposable
    {
        private readonly Dictionary<CommandID, BaseCommand> m_commands = new Dictionary<CommandID, BaseCommand>();

        protected void Add(CommandID id, BaseCommand cmd) => m_commands.Add(id, cmd);

        public ICommand GetCommand(CommandID id) =>
            m_commands.TryGetValue(id, out BaseCommand cmd) ? cmd : throw new KeyNotFoundException($"Command {id} is not registered");

        public virtual IDynamicCommand CreateDynamicCommand(CommandID id, ICurrentContext context) => null;

        // The host's external enabler.
        public static bool CheckForExternalEnablerNow(CommandID id, IEnvironment env) =>
            !(env is HostEnvironment host && host.DisabledCommands.Contains(id));

        public virtual void Dispose()
        {
            foreach (BaseCommand cmd in m_commands.Values)
            {
                cmd.Dispose();
            }
            m_commands.Clear();
        }
    }

    // Opens a host dialog and keeps its result.
    public interface IModalDlgActivator
    {
        void DoModal();
    }

    public static class ModalDlgShower
    {
        public static void Show(IModalDlgActivator activator) => activator.DoModal();
    }

    public class ObjectsThroughSerializeComparator
    {
        private readonly byte[] m_before;

        public ObjectsThroughSerializeComparator(object before)
        {
            m_before = HostClipboard.ToBytes(before);
        }

        public bool IsChanged(object after) => !m_before.SequenceEqual(HostClipboard.ToBytes(after));
    }

    public class SelectedSymbol
    {
        public SelectedSymbol(int strategyId, int row, int col, Instrument symbol)
        {
            StrategyID = strategyId;
            Row = row;
            Col = col;
            Symbol = symbol;
        }

        public int StrategyID { get; }
        public int Row { get; }
        public int Col { get; }
        public Instrument Symbol { get; set; }
    }

    // The selected cells, one SelectedSymbol each; Apply writes them back into the grids.
    public class SelectedSymbolsWrap
    {
        private readonly IPortfolioManager m_pm;

        public SelectedSymbolsWrap(ICurrentSymbols selection, IPortfolioManager pm)
        {
            m_pm = pm;
            SelectedSymbols = new List<SelectedSymbol>();
            for (int i = 0; i < selection.Count; i++)
            {
                var owned = selection[i];
                ISymbolsGridSymbols symbols = pm.Strategies[owned.ID].Grid.Symbols;
                for (int row = owned.Range.Top; row <= owned.Range.Bottom; row++)
                {
                    for (int col = owned.Range.Left; col <= owned.Range.Right; col++)
                    {
                        SelectedSymbols.Add(new SelectedSymbol(owned.ID, row, col, symbols[row, col]));
                    }
                }
            }
        }

        public List<SelectedSymbol> SelectedSymbols { get; set; }

        public void Apply() =>
            SelectedSymbols.ForEach(s => m_pm.Strategies[s.StrategyID].Grid.Symbols[s.Row, s.Col] = s.Symbol);
    }

    // The host's progress window for stopping trading: shown while the action runs.
    public class StopATProgress
    {
        private readonly Action m_action;

        public StopATProgress(Action action)
        {
            m_action = action;
        }

        public void Show(IEnvironment env)
        {
            HostLog.Write($"progress: stopping AT ({env.CurrentMode})");
            m_action();
        }
    }
}

namespace PortfolioCommon.grid
{
    // A block of grid cells for the clipboard.
    [Serializable]
    public class GridModel
    {
        // Whole rows (all columns, including a strategy's whole grid) are AllGridData, also named
        // ECBF_SymbolList; cells of column 0 only are TradableSymbols; any other block is MyData.
        // MyData..TradableSymbols are the formats a grid paste takes.
        public enum eClipBoardFmt
        {
            NoMyData,
            MyData,
            AllGridData,
            ECBF_SymbolList = AllGridData,
            TradableSymbols
        }

        private const string ClipboardFormat = "GridModel";
        private readonly eClipBoardFmt m_format;

        // The selected blocks, stacked top to bottom in selection order; a narrower block is padded
        // with empty cells.
        public GridModel(ICurrentSymbols selection, IPortfolioManager pm)
        {
            var ranges = Enumerable.Range(0, selection.Count).Select(i => selection[i]).ToList();
            Symbols = new Instrument[ranges.Sum(r => r.Range.Bottom - r.Range.Top + 1),
                                     ranges.Select(r => r.Range.Right - r.Range.Left + 1).DefaultIfEmpty(0).Max()];
            int row0 = 0;
            foreach (var r in ranges)
            {
                int rows = r.Range.Bottom - r.Range.Top + 1;
                Copy(pm.Strategies[r.ID].Grid, r.Range.Top, r.Range.Left, rows, r.Range.Right - r.Range.Left + 1, row0);
                row0 += rows;
            }
            m_format = ranges.All(r => r.Range.Right == 0) ? eClipBoardFmt.TradableSymbols
                : ranges.All(r => r.Range.Left == 0 && r.Range.Right == pm.Strategies[r.ID].Grid.ColumnCount - 1) ? eClipBoardFmt.AllGridData
                : eClipBoardFmt.MyData;
        }

        // A strategy's whole grid except its last row, the empty entry row.
        public GridModel(int strategyId, IPortfolioManager pm)
        {
            ISymbolsGrid grid = pm.Strategies[strategyId].Grid;
            Symbols = new Instrument[Math.Max(grid.RowCount - 1, 0), grid.ColumnCount];
            Copy(grid, 0, 0, Symbols.GetLength(0), grid.ColumnCount, 0);
            m_format = eClipBoardFmt.AllGridData;
        }

        public Instrument[,] Symbols { get; }
        public bool Empty => Symbols.Cast<Instrument>().All(s => s.Empty);
        public bool IsSingle => Symbols.Length == 1;

        private void Copy(ISymbolsGrid grid, int top, int left, int rows, int cols, int row0)
        {
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    Symbols[row0 + i, j] = grid.Symbols[top + i, left + j];
                }
            }
        }

        public static void SaveMeToClipboard(GridModel model) => HostClipboard.Save(ClipboardFormat, model);

        public static eClipBoardFmt IsMeInClipboard() => RestoreMeFromClipboard()?.m_format ?? eClipBoardFmt.NoMyData;

        public static GridModel RestoreMeFromClipboard() => (GridModel)HostClipboard.Restore(ClipboardFormat);

        public static GridModel RestoreMeFromClipboard(eClipBoardFmt format)
        {
            GridModel model = RestoreMeFromClipboard();
            return model != null && model.m_format == format ? model : throw new InvalidOperationException($"No {format} data on the clipboard");
        }
    }
}

namespace PortfolioCommon.Signals
{
    public static class SignalListBuffer
    {
        private const string ClipboardFormat = "SignalList";

        public static bool IsMeInClipboard() => HostClipboard.Contains(ClipboardFormat);

        public static object RestoreRawDataFromClipBoard() => HostClipboard.Restore(ClipboardFormat);

        public static void SaveRawDataToClipboard(object data) => HostClipboard.Save(ClipboardFormat, data);
    }
}

namespace PortfolioCommon.Strategies
{
    public static class StrategiesBuffer
    {
        private const string ClipboardFormat = "Strategies";

        public static bool IsMeInClipboard() => HostClipboard.Contains(ClipboardFormat);

        public static object RestoreRawDataFromClipBoard() => HostClipboard.Restore(ClipboardFormat);

        public static void SaveRawDataToClipboard(object data) => HostClipboard.Save(ClipboardFormat, data);
    }
}

namespace PortfolioCommon.dialogs
{
    // The host's save-file dialog; the user's pick is HostDialogs.FileName (null: cancelled).
    public class SaveAsEx
    {
        private readonly string m_default_ext;

        public SaveAsEx(string defaultExt)
        {
            m_default_ext = defaultExt;
        }

        public string Filter { private get; set; }

        public DialogResult ShowDialog()
        {
            HostLog.Write($"save dialog ({Filter}): {HostDialogs.FileName ?? "cancelled"}");
            return HostDialogs.FileName != null ? DialogResult.OK : DialogResult.Cancel;
        }

        // The picked name gets the default extension when it has none.
        public string FileName => Path.HasExtension(HostDialogs.FileName) ? HostDialogs.FileName : HostDialogs.FileName + m_default_ext;
    }

    // The host's open-file dialog; the user's pick is HostDialogs.FileName (null: cancelled).
    public class OpenEx
    {
        public string Filter { private get; set; }

        public DialogResult ShowDialog()
        {
            HostLog.Write($"open dialog ({Filter}): {HostDialogs.FileName ?? "cancelled"}");
            return HostDialogs.FileName != null ? DialogResult.OK : DialogResult.Cancel;
        }

        public string FileName => HostDialogs.FileName;
    }
}
