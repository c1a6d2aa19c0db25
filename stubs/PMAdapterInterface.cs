// Stands in for the host's adapter interface library (PMAdapterInterface and its sub-namespaces):
// the grid and selection data types, the environment, command and portfolio contracts.
using System;
using System.Collections.Generic;
using PMAdapterInterface.environment;
using PMAdapterInterface.portfolio;

namespace PMAdapterInterface
{
    [Serializable]
    public struct GridRC
    {
        public GridRC(int row, int column)
        {
            Row = row;
            Column = column;
        }

        // Native code packs a cell into 64 bits: row in the low 32 bits, column in the high 32 bits.
        public GridRC(ulong packed) : this((int)(uint)packed, (int)(packed >> 32))
        {
        }

        public int Row { get; }
        public int Column { get; }

        public override string ToString() => $"R{Row}C{Column}";
    }

    // An inclusive block of cells; From and To may be given in any order.
    [Serializable]
    public class GridRange
    {
        public GridRange(GridRC from) : this(from, from)
        {
        }

        public GridRange(GridRC from, GridRC to)
        {
            From = from;
            To = to;
        }

        public GridRC From { get; set; }
        public GridRC To { get; set; }
        public bool IsSingleCell => From.Equals(To);

        internal int Top => Math.Min(From.Row, To.Row);
        internal int Bottom => Math.Max(From.Row, To.Row);
        internal int Left => Math.Min(From.Column, To.Column);
        internal int Right => Math.Max(From.Column, To.Column);

        public override string ToString() => IsSingleCell ? From.ToString() : $"{From}-{To}";
    }

    [Serializable]
    public class GridRangeOwned
    {
        public GridRangeOwned(int strategyId, GridRange range)
        {
            ID = strategyId;
            Range = range;
        }

        public int ID { get; }
        public GridRange Range { get; }

        public override string ToString() => $"{ID}:{Range}";
    }

    public enum ChangeType
    {
        Cell_Change,
        Position_Change,
        Graph_Change,
        ctAdded,
        ctRemoved,
        ctMoved,
        ctRename
    }

    [Serializable]
    public class GridRangeOwnedChanging
    {
        public GridRangeOwnedChanging(int strategyIndex, GridRange range, ChangeType changeType)
        {
            StrategyIndex = strategyIndex;
            Range = range;
            ChangeType = changeType;
        }

        public int StrategyIndex { get; }
        public GridRange Range { get; }
        public ChangeType ChangeType { get; }

        public override string ToString() => $"{ChangeType} {StrategyIndex}:{Range}";
    }

    [Serializable]
    public class StrategyChangeInfo
    {
        public StrategyChangeInfo(int strategyIndex, ChangeType changeType)
        {
            StrategyIndex = strategyIndex;
            ChangeType = changeType;
        }

        public int StrategyIndex { get; }
        public ChangeType ChangeType { get; }

        public override string ToString() => $"{ChangeType} {StrategyIndex}";
    }

    // A signal of a strategy; a null Id stands for the strategy's signal list itself.
    [Serializable]
    public class SignalIdOwned
    {
        public SignalIdOwned(int strategyId, int? id)
        {
            StrategyID = strategyId;
            Id = id;
        }

        public int StrategyID { get; }
        public int? Id { get; }

        public override string ToString() => $"{StrategyID}:{(Id.HasValue ? Id.ToString() : "list")}";
    }

    public enum eMoveDirection
    {
        up = -1,
        move_up = -1,
        down = 1,
        move_down = 1
    }
}

namespace PMAdapterInterface.environment
{
    public interface IEnvironment
    {
        ICurrentSymbols CurrentSymbols { get; }
        ICurrentStrategies CurrentStrategies { get; }
        ICurrentSignals CurrentSignals { get; }
        ICurrentSignalList CurrentSignalList { get; }
        ICurrentSymbolList CurrentSymbolList { get; }
        Mode CurrentMode { get; }
        bool IsCurrentModeATorRT { get; }
        IEventsGeneratorsFactory EventsGenerators { get; }
    }

    public interface ICurrentContext
    {
    }

    public interface ICurrentSymbols : ICurrentContext
    {
        int Count { get; }
        GridRangeOwned this[int index] { get; }
        void SelectAsync(GridRangeOwned range);
    }

    // Selected strategies (ids).
    public interface ICurrentStrategies : ICurrentContext
    {
        int Count { get; }
        int this[int index] { get; }
    }

    public interface ICurrentSignals : ICurrentContext
    {
        int Count { get; }
        SignalIdOwned this[int index] { get; }
        void SelectAsync(SignalIdOwned signal);
    }

    // Selected signal lists (strategy ids).
    public interface ICurrentSignalList : ICurrentContext
    {
        int Count { get; }
        int this[int index] { get; }
        void SelectAsync(int strategyId);
    }

    // Selected symbol lists (strategy ids).
    public interface ICurrentSymbolList : ICurrentContext
    {
        int Count { get; }
        int this[int index] { get; }
    }

    public interface IEventsGeneratorsFactory
    {
        IEventGenerator GetGenerator(EventsID id);
    }

    public interface IEventGenerator
    {
        void Generate(object data);
        void GenerateAsync(object data);
    }

    public enum EventsID
    {
        eStrategyChange,
        ID_STRATEGY_CHANGE = eStrategyChange,
        eStrategiesTextChange,
        eStrategyListChange,
        ePortfolioRecalc,
        RESULTS_CHANGED = ePortfolioRecalc,
        ID_REPORTS_OPTIMIZE,
        ID_CMD_SHOW_PROGRESS,
        ID_CMD_SYNC,
        GRID_ERROR_ROWS,
        TRUE_DEACTIVATE_AT,
        SignalsUpdated,
        Clipboard
    }

    public enum Mode
    {
        Edit,
        BACKTESTING,
        EM_ATPreparation,
        ACTIVE_TRADING,
        EM_ATHibernated
    }

    public enum ChangesCategory
    {
        undefined,
        Current,
        Selected,
        Data,
        CC_STRATEGY_DATA = Data,
        Collection,
        Position,
        Strategy_s,
        CC_STRATEGY_SET = Strategy_s,
        Strategies,
        CC_CHANGES_IN_SET = Strategies,
        Symbols,
        Signals,
        signal = Signals,
        Signal_lists,
        grid,
        resolve,
        rt_calculator,
        CC_REPORTS,
        CC_OPP_SET_STATE
    }
}

namespace PMAdapterInterface.commands
{
    public enum CommandID
    {
        InstrFormat = 1,
        InstrFormatAdd,
        InstrInsert,
        SignalInstrInsert,
        InstrRemove,
        StrategyAdd,
        StrategyRemove,
        StrategyDown,
        StrategyUp,
        StrategySignal,
        StrategyProperties,
        StrategyBackTest,
        PortfolioBackTest,
        PortfolioStart,
        PortfolioCancel,
        StopATImmediately,
        StopATImmediatelyReally,
        StopATAfterHibernate,
        StrategyOptimize,
        CopyGrid,
        PasteGrid,
        ShowPerfomanceReport,
        ShowOptimizationReport,
        ShowClassicOptimizationReport,
        ShowWFOOptimizationReport,
        ShowRTProgress,
        ShowATProgress,
        InstrManualEdit,
        InstrDown,
        InstrUp,
        SignalInstrDown,
        SignalInstrUp,
        SignalInstrRemove,
        ClearInstrument,
        TradeableSymbolFormat,
        ImportInstrumentList,
        ExportInstrumentList,
        SignalAdd,
        SelectPMMSignals,
        FormatPMMSignal,
        RemovePMMSignal,
        SignalRemove,
        SignalFormat,
        SignalUp,
        SignalDown,
        CopySignal,
        PasteSignal,
        CopySignalList,
        CopyInstrumentList,
        PasteStrategyGrid,
        CopySignalHorizontal,
        PasteInstrumentList,
        PasteTradeableSymbol,
        CloneStrategy,
        OpenSignal,
        CopyStrategy,
        PasteStrategy,
        // dynamic (drag and drop) commands
        PMMSignalFormatDraft,
        PMMSignalFormatWatch,
        SignalFormatDraft,
        SignalFormatWatch,
        StrategyPMMSignalFormatPromote,
        SignalPromoteToPriced,
        // the report command a resolve reports through with a child command id; nothing registers it
        ICmdReportID,
        // other names of registered commands
        CmdPasteStrategies = PasteStrategy,
        pasteStrategies = PasteStrategy,
        ReplaceSymbolWithTradable = PasteStrategy,
        ReportPerformanceHistory = ShowPerfomanceReport,
        ReportPerformanceRealTime = ShowPerfomanceReport,
        ReportOptimization = ShowOptimizationReport
    }

    [Flags]
    public enum DropDirection
    {
        none = 0,
        NONE = none,
        left = 1,
        right = 2,
        over = 4
    }

    public interface ICommand : IDisposable
    {
        bool Enabled { get; }
        bool UpdateState();
        void Do();
        void Do(object data);
        void DoCmdID(int cmdID);
        void DoCmdID(int cmdID, object data);
        void Do(int cmdID, object ctx);
        void Refresh();
    }

    public interface IDynamicCommand : IDisposable
    {
        void Do(ICurrentContext context, DropDirection destination);
        DropDirection GetDropDirection(ICurrentContext context);
    }

    public interface ICommandsCollection
    {
        ICommand GetCommand(CommandID id);
        IDynamicCommand CreateDynamicCommand(CommandID id, ICurrentContext context);
    }
}

namespace PMAdapterInterface.portfolio
{
    [Serializable]
    public struct Instrument : IEquatable<Instrument>
    {
        public Instrument(string name) : this()
        {
            Name = name;
        }

        public Instrument(SymbolInfo info) : this(info.Name)
        {
            Resolution = info.Resolution_;
        }

        public string Name { get; set; }
        public bool Empty => string.IsNullOrEmpty(Name);
        public string DataFeed { get; set; }
        public PowerLanguage.Resolution Resolution { get; set; }
        public int ChartType { get; set; }
        public double PriceScale { get; set; }
        public double MinMove { get; set; }
        public string PluginInfo { get; set; }
        public string PluginParams { get; set; }
        public int SessionType { get; set; }

        private (string, string, PowerLanguage.Resolution, int, double, double, string, string, int) Key =>
            (Name, DataFeed, Resolution, ChartType, PriceScale, MinMove, PluginInfo, PluginParams, SessionType);

        public bool Equals(Instrument other) => Key.Equals(other.Key);
        public override bool Equals(object obj) => obj is Instrument other && Equals(other);
        public override int GetHashCode() => Key.GetHashCode();
        public static bool operator ==(Instrument a, Instrument b) => a.Equals(b);
        public static bool operator !=(Instrument a, Instrument b) => !a.Equals(b);
        public override string ToString() => Empty ? "-" : Name;
    }

    // Symbol description of the host's older symbol API.
    [Serializable]
    public class SymbolInfo
    {
        public string Name { get; set; }
        public bool Empty => string.IsNullOrEmpty(Name);
        public string Exchange_ { get; set; }
        public int Category_ { get; set; }
        public PowerLanguage.Resolution Resolution_ { get; set; }
        public int FieldType_ { get; set; }
        public int SessionType_ { get; set; }
        public int VolumeType_ { get; set; }
    }

    [Serializable]
    public struct SymbolAttributes
    {
    }

    public static class SBackInterval
    {
        public enum BackType { PriceGrids, Bars }
    }

    public enum DataServerMode
    {
        Offline,
        Online
    }

    public interface ISignal
    {
    }

    public interface ISignalsCollection
    {
        int Count { get; }
    }

    public interface ISymbolsGridStrings
    {
        string this[int row, int column] { get; }
        string this[GridRC rc] { get; }
    }

    public interface ISymbolsGridSymbols
    {
        Instrument this[int row, int column] { get; set; }
        Instrument this[GridRC rc] { get; set; }
    }

    public interface ISymbolsGridAttributes
    {
        SymbolAttributes this[int row, int column] { get; }
        SymbolAttributes this[GridRC rc] { get; }
    }

    public interface ISymbolsGrid
    {
        int RowCount { get; }
        int ColumnCount { get; }
        ISymbolsGridSymbols Symbols { get; }
        ISymbolsGridStrings Strings { get; }
        ISymbolsGridAttributes Attributes { get; }
        void DeleteSymbolRow(int index);
    }

    public interface IStrategyProperties
    {
    }

    public interface IPortfolioStrategy
    {
        string Name { get; set; }
        bool Enabled { get; }
        int NameLength { get; }
        ISymbolsGrid Grid { get; }
        ISignalsCollection Signals { get; }
        IStrategyProperties Properties { get; }
    }

    public interface IPortfolioStrategies
    {
        int Count { get; }
        IPortfolioStrategy this[int index] { get; }
        IPortfolioStrategy AddStrategy(string name);
        void FireChangeForAll(IEnvironment environment);
    }

    public interface ISymbolsProperties
    {
    }

    public interface IPortfolioProperties
    {
    }

    public interface IDefaultSymbolsInfo
    {
        Instrument Defaults { get; }
    }

    public interface IPortfolioAT
    {
    }

    public interface IResolutionPlugins
    {
    }

    public interface ISignalsInfo
    {
    }

    public interface IPortfolioBarPerformanceRaw
    {
    }

    public interface IPortfolioManager
    {
        commands.ICommandsCollection Commands { get; }
        IPortfolioStrategies Strategies { get; }
        IDefaultSymbolsInfo DefaultSymbolInfo { get; }
        string PMMSignal { get; }
        ISymbolsProperties SymbolsCommonSettings { get; }
        IPortfolioProperties PortfolioProperties { get; }
        IPortfolioAT ATRT { get; }
        IResolutionPlugins ResolutionPlugins { get; }
        ISignalsInfo Signals { get; }
        DataServerMode ServerMode { set; }
    }

    // Base of the adapter's portfolio manager object.
    public abstract class PortfolioManagerImpl : IPortfolioManager, IDisposable
    {
        public abstract commands.ICommandsCollection Commands { get; }
        public abstract IPortfolioStrategies Strategies { get; }
        public abstract ISymbolsProperties SymbolsCommonSettings { get; }
        public abstract IPortfolioProperties PortfolioProperties { get; }
        public abstract IDefaultSymbolsInfo DefaultSymbolInfo { get; }
        public abstract IPortfolioAT ATRT { get; }
        public abstract IResolutionPlugins ResolutionPlugins { get; }
        public abstract ISignalsInfo Signals { get; }
        public abstract DataServerMode ServerMode { set; }
        public abstract string PMMSignal { get; }

        public virtual void Dispose()
        {
        }

        protected void OnSwitchedAT(int mode) => HostStubs.HostLog.Write($"portfolio switched AT mode {mode}");

        protected void OnCalcError() => HostStubs.HostLog.Write("portfolio calculation error");
    }
}

namespace PMAdapterInterface.templates
{
    // The namespace is imported by a source file's using directive; nothing in it is used, so it holds
    // this one type.
    public static class TemplatesNamespace
    {
    }
}
