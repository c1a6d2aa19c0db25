// Stands in for the trading application itself: its log, its environment (selections, mode, event
// generators, the external command enabler), its dialogs' replies, its clipboard and its COM servers
// (here the symbol dictionary behind ImcUniversalParser).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using PMAdapterInterface;
using PMAdapterInterface.commands;
using PMAdapterInterface.environment;
using PMAdapterInterface.portfolio;

namespace HostStubs
{
    public static class HostLog
    {
        public static List<string> Lines { get; } = new List<string>();

        public static void Write(string line) => Lines.Add(line);

        public static void Clear() => Lines.Clear();
    }

    // Replies of the host's dialogs, set by whoever plays the user.
    public static class HostDialogs
    {
        // Reply of a Yes/No message box (an OK box always answers OK).
        public static DialogResult MessageBoxReply { get; set; } = DialogResult.Yes;

        // The file the user picks in a file dialog; null means the dialog is cancelled.
        public static string FileName { get; set; }
    }

    // A selection of the host's views. SelectAsync is a request that takes effect when the host gets
    // control back (Items, Set, HostEnvironment.DoEvents): the items requested in a row become the
    // selection, so a command that selects N items leaves exactly those N selected.
    public class Selection<T>
    {
        private readonly string m_name;
        private List<T> m_items = new List<T>();
        private readonly List<T> m_requested = new List<T>();

        protected Selection(string name)
        {
            m_name = name;
        }

        public int Count => m_items.Count;
        public T this[int index] => m_items[index];

        public IReadOnlyList<T> Items
        {
            get
            {
                Flush();
                return m_items;
            }
        }

        public void Set(params T[] items)
        {
            m_requested.Clear();
            m_items = items.ToList();
        }

        public void SelectAsync(T item)
        {
            m_requested.Add(item);
            HostLog.Write($"select {m_name} {item}");
        }

        public void Flush()
        {
            if (m_requested.Count > 0)
            {
                m_items = m_requested.ToList();
                m_requested.Clear();
            }
        }
    }

    public sealed class SymbolSelection : Selection<GridRangeOwned>, ICurrentSymbols
    {
        public SymbolSelection() : base("symbols") { }
    }

    public sealed class StrategySelection : Selection<int>, ICurrentStrategies
    {
        public StrategySelection() : base("strategies") { }
    }

    public sealed class SignalSelection : Selection<SignalIdOwned>, ICurrentSignals
    {
        public SignalSelection() : base("signals") { }
    }

    public sealed class SignalListSelection : Selection<int>, ICurrentSignalList
    {
        public SignalListSelection() : base("signal list") { }
    }

    public sealed class SymbolListSelection : Selection<int>, ICurrentSymbolList
    {
        public SymbolListSelection() : base("symbol list") { }
    }

    public class HostEnvironment : IEnvironment, IEventsGeneratorsFactory
    {
        public SymbolSelection Symbols { get; } = new SymbolSelection();
        public StrategySelection Strategies { get; } = new StrategySelection();
        public SignalSelection Signals { get; } = new SignalSelection();
        public SignalListSelection SignalList { get; } = new SignalListSelection();
        public SymbolListSelection SymbolList { get; } = new SymbolListSelection();
        public Mode CurrentMode { get; set; } = Mode.Edit;
        public bool IsCurrentModeATorRT => CurrentMode is Mode.EM_ATPreparation or Mode.ACTIVE_TRADING or Mode.EM_ATHibernated;

        // Every event the adapter raised, in order.
        public List<(EventsID Id, object Data)> Events { get; } = new List<(EventsID, object)>();

        // Commands the host's external enabler refuses.
        public HashSet<CommandID> DisabledCommands { get; } = new HashSet<CommandID>();

        ICurrentSymbols IEnvironment.CurrentSymbols => Symbols;
        ICurrentStrategies IEnvironment.CurrentStrategies => Strategies;
        ICurrentSignals IEnvironment.CurrentSignals => Signals;
        ICurrentSignalList IEnvironment.CurrentSignalList => SignalList;
        ICurrentSymbolList IEnvironment.CurrentSymbolList => SymbolList;
        public IEventsGeneratorsFactory EventsGenerators => this;

        public IEventGenerator GetGenerator(EventsID id) => new Generator(this, id);

        // The host's message loop gets a turn: requested selections take effect.
        public void DoEvents()
        {
            Symbols.Flush();
            Strategies.Flush();
            Signals.Flush();
            SignalList.Flush();
            SymbolList.Flush();
        }

        private void Raise(EventsID id, object data)
        {
            Events.Add((id, data));
            string text = data is System.Collections.IEnumerable items && !(data is string)
                ? "[" + string.Join(", ", items.Cast<object>()) + "]"
                : data?.ToString();
            HostLog.Write($"event {id} {text}".TrimEnd());
        }

        private sealed class Generator : IEventGenerator
        {
            private readonly HostEnvironment m_env;
            private readonly EventsID m_id;

            public Generator(HostEnvironment env, EventsID id)
            {
                m_env = env;
                m_id = id;
            }

            public void Generate(object data) => m_env.Raise(m_id, data);

            public void GenerateAsync(object data) => m_env.Raise(m_id, data);
        }
    }

    // The host clipboard, kept in process: one item (a format name and its serialized bytes), so
    // every restore hands out a fresh copy and saving one kind of data replaces any other.
    public static class HostClipboard
    {
        private static string s_format;
        private static byte[] s_data;

        public static void Save(string format, object data)
        {
            s_format = format;
            s_data = ToBytes(data);
        }

        public static bool Contains(string format) => s_format == format;

        public static object Restore(string format) => Contains(format) ? FromBytes(s_data) : null;

        public static void Clear()
        {
            s_format = null;
            s_data = null;
        }

        public static byte[] ToBytes(object data)
        {
            var ms = new MemoryStream();
            new BinaryFormatter().Serialize(ms, data);
            return ms.ToArray();
        }

        public static object FromBytes(byte[] data) => new BinaryFormatter().Deserialize(new MemoryStream(data));
    }

    // The host's symbol dictionary; an instance is the COM server behind ImcUniversalParser.
    public sealed class SymbolDictionary
    {
        private static readonly Dictionary<string, (string Name, string DataFeed)> s_symbols =
            new Dictionary<string, (string, string)>(StringComparer.OrdinalIgnoreCase);

        public static void Add(string name, string dataFeed = "Interactive Brokers") => s_symbols[name] = (name, dataFeed);

        public static void Clear() => s_symbols.Clear();

        internal bool Parse(ref Instrument symbol)
        {
            if (symbol.Name == null || !s_symbols.TryGetValue(symbol.Name, out var known))
            {
                return false;
            }
            symbol.Name = known.Name;
            symbol.DataFeed = known.DataFeed;
            return true;
        }

        internal bool Exists(Instrument symbol) => symbol.Name != null && s_symbols.ContainsKey(symbol.Name);
    }

    // COM object creation. A COM object is unmanaged memory holding a GCHandle of its managed server;
    // the interface struct's only field is that handle. One object per interface, kept for the process.
    public static class ComServers
    {
        public static readonly Dictionary<string, Func<object>> Factories = new Dictionary<string, Func<object>>
        {
            ["IFormatStrategyDlg"] = () => new StrategyDialogsServer(),
            ["IAddSignalsDialog"] = () => new StrategyDialogsServer(),
            ["IFormatSignalDialog"] = () => new StrategyDialogsServer(),
            ["ITS_StudyRunner.IPLEditorCommands"] = () => new PowerLanguageEditor(),
            ["ISymbolsProperties"] = () => new EngineSettings(),
            ["IPortfolioProperties"] = () => new EngineSettings(),
            ["ItsServer"] = () => new DataServer(),
            ["IPortfolioManager"] = () => new Engine(),
            ["ISelectSymbolDialog"] = () => new SelectSymbolDialog(),
            ["ISelectedSymbolList"] = () => new SelectedSymbolList(),
            ["ImcUniversalParser"] = () => new SymbolDictionary()
        };

        private static readonly Dictionary<string, IntPtr> s_objects = new Dictionary<string, IntPtr>();

        // Writes the interface pointer into the first 8 bytes of the holder; returns S_OK or
        // REGDB_E_CLASSNOTREG.
        public static unsafe int CreateInstance(void* holder, string interfaceName)
        {
            *(IntPtr*)holder = IntPtr.Zero;
            if (!s_objects.TryGetValue(interfaceName, out IntPtr obj))
            {
                if (!Factories.TryGetValue(interfaceName, out var factory))
                {
                    return unchecked((int)0x80040154);
                }
                obj = Marshal.AllocHGlobal(8);
                *(IntPtr*)obj = GCHandle.ToIntPtr(GCHandle.Alloc(factory()));
                s_objects[interfaceName] = obj;
            }
            *(IntPtr*)holder = obj;
            return 0;
        }

        public static T Server<T>(IntPtr handle) => (T)GCHandle.FromIntPtr(handle).Target;
    }
}

// The host's symbol dictionary interface (COM).
public struct ImcUniversalParser
{
    private IntPtr m_server;

    private HostStubs.SymbolDictionary Server => HostStubs.ComServers.Server<HostStubs.SymbolDictionary>(m_server);

    // Fills the canonical name and data feed of a known symbol.
    public bool ParseSymbol(ref Instrument symbol) => Server.Parse(ref symbol);

    public bool SymbolExists(Instrument symbol) => Server.Exists(symbol);
}
