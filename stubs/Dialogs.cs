// Stands in for the host's strategy and signal dialogs (format strategy, add signals, select the
// money-management (PMM) signal, format signal) and for the PowerLanguage editor's commands. They
// record in HostLog what they were asked and answer what StrategyDialogs holds. A dialog works on
// the adapter's objects through the raw pointer it is opened on: like any COM object here, it
// starts with the GCHandle of the object serving it (a strategy, the portfolio as the strategy
// manager, a signal), which the dialog uses through public host interfaces and the server
// interfaces below.
using System;
using PMAdapterInterface.portfolio;

namespace HostStubs
{
    // Replies of the strategy and signal dialogs, set by whoever plays the user.
    public static class StrategyDialogs
    {
        // The name typed in the format-strategy dialog; null leaves the strategy as it was.
        public static string StrategyName { get; set; }

        // The signals picked in the add-signals dialog.
        public static string[] Signals { get; set; } = new string[0];

        // The PMM signal picked; null cancels.
        public static string PMMSignal { get; set; }

        public static void Clear()
        {
            StrategyName = null;
            Signals = new string[0];
            PMMSignal = null;
        }
    }

    // The host's interfaces on the adapter's objects, implemented by the objects that serve them.
    public interface IStrategyObjectServer
    {
        void AddSignal(string name);
    }

    public interface IStrategyManagerServer
    {
        void SetPMMSignal(string name);
    }

    public interface ISignalServer
    {
        string Name { get; }
    }

    internal sealed unsafe class StrategyDialogsServer
    {
        private static T Target<T>(IUnknown* obj) => ComServers.Server<T>(*(IntPtr*)obj);

        public void FormatStrategy(IUnknown* strategy, int startPage)
        {
            IPortfolioStrategy target = Target<IPortfolioStrategy>(strategy);
            HostLog.Write($"format strategy dialog: {target.Name}, page {startPage}");
            if (StrategyDialogs.StrategyName != null)
            {
                target.Name = StrategyDialogs.StrategyName;
            }
        }

        public void AddSignals(IUnknown* strategy)
        {
            HostLog.Write($"add signals dialog: {Target<IPortfolioStrategy>(strategy).Name} + {string.Join(", ", StrategyDialogs.Signals)}");
            foreach (string name in StrategyDialogs.Signals)
            {
                Target<IStrategyObjectServer>(strategy).AddSignal(name);
            }
        }

        public void SelectPMMSignal(IUnknown* strategyManager)
        {
            HostLog.Write($"select PMM signal dialog: {StrategyDialogs.PMMSignal ?? "cancelled"}");
            if (StrategyDialogs.PMMSignal != null)
            {
                Target<IStrategyManagerServer>(strategyManager).SetPMMSignal(StrategyDialogs.PMMSignal);
            }
        }

        // The PMM variant is opened on the strategy manager and formats its PMM signal.
        public void FormatSignal(IUnknown* signal, bool forPMM) =>
            HostLog.Write(forPMM ? $"format PMM signal dialog: {Target<IPortfolioManager>(signal).PMMSignal}"
                                 : $"format signal dialog: {Target<ISignalServer>(signal).Name}");
    }

    internal sealed class PowerLanguageEditor
    {
        public void OpenStudy(string name) => HostLog.Write($"editor: open {name}");
    }
}

public unsafe struct IFormatStrategyDlg
{
    private IntPtr m_server;

    public void DoModal(IUnknown* strategy, IUnknown* strategyManager, int startPage) =>
        HostStubs.ComServers.Server<HostStubs.StrategyDialogsServer>(m_server).FormatStrategy(strategy, startPage);
}

public unsafe struct IAddSignalsDialog
{
    private IntPtr m_server;

    public void AddSignals(IUnknown* strategy) =>
        HostStubs.ComServers.Server<HostStubs.StrategyDialogsServer>(m_server).AddSignals(strategy);

    public void SelectPMMSignal(IUnknown* strategyManager) =>
        HostStubs.ComServers.Server<HostStubs.StrategyDialogsServer>(m_server).SelectPMMSignal(strategyManager);
}

public unsafe struct IFormatSignalDialog
{
    private IntPtr m_server;

    public void DoModal(IUnknown* signal, bool forPMM) =>
        HostStubs.ComServers.Server<HostStubs.StrategyDialogsServer>(m_server).FormatSignal(signal, forPMM);
}

namespace ITS_StudyRunner
{
    public struct IPLEditorCommands
    {
        private IntPtr m_server;

        public void OpenStudy(string name) => HostStubs.ComServers.Server<HostStubs.PowerLanguageEditor>(m_server).OpenStudy(name);
    }
}
