// Stands in for the host's portfolio calculation engine (ITS_Portfolio.IPortfolioManager) and what it
// hands out: its data loader, back testers and optimizers (IPortfolioExecuter, IOptimizer,
// IOptimizeManager), the optimization dialog (IResolveDlg), the automated-trading executer and the
// report windows. They record what the adapter asked in HostLog and answer what their caller set:
// whether a calculation succeeds, whether real time starts, the dialog's reply and what the user
// changes in it.
using System;
using System.Runtime.InteropServices;

namespace HostStubs
{
    // One calculation of the engine: a back tester or an optimizer (which is also its own optimize
    // manager and optimization dialog), with its results (null: none).
    public sealed class Calculation
    {
        private IntPtr m_com;

        public Calculation(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public string Results { get; set; }

        // The COM object of this calculation.
        internal unsafe IntPtr Com
        {
            get
            {
                if (m_com == IntPtr.Zero)
                {
                    m_com = Marshal.AllocHGlobal(8);
                    *(IntPtr*)m_com = GCHandle.ToIntPtr(GCHandle.Alloc(this));
                }
                return m_com;
            }
        }

        internal static unsafe Calculation Of(void* com) => ComServers.Server<Calculation>(*(IntPtr*)com);

        internal bool Resolve()
        {
            HostLog.Write($"engine: {Name} calculates: {(Engine.CalcSucceeds ? "done" : "failed")}");
            if (Engine.CalcSucceeds)
            {
                Results = Name + " results";
            }
            return Engine.CalcSucceeds;
        }

        internal bool ShowDialog()
        {
            HostLog.Write($"optimization dialog for {Name}: {(Engine.DialogOK ? "OK" : "Cancel")}");
            if (Engine.DialogOK)
            {
                Engine.DialogEdit?.Invoke();
            }
            return Engine.DialogOK;
        }
    }

    public sealed class Engine
    {
        public static readonly Calculation BackTester = new Calculation("back tester");
        public static readonly Calculation RTBackTester = new Calculation("real-time back tester");
        public static readonly Calculation ClassicOptimizer = new Calculation("classic optimizer");
        public static readonly Calculation WFOOptimizer = new Calculation("WFO optimizer");

        // The optimizer a new optimization runs, whose results the optimization report shows.
        public static Calculation CurrentOptimizer { get; set; }
        public static bool CalcSucceeds { get; set; }
        public static bool RTActivates { get; set; }
        public static bool DialogOK { get; set; }
        // What the user changes in the optimization dialog before OK.
        public static Action DialogEdit { get; set; }

        static Engine() => Reset();

        public static void Reset()
        {
            BackTester.Results = RTBackTester.Results = ClassicOptimizer.Results = WFOOptimizer.Results = null;
            CurrentOptimizer = ClassicOptimizer;
            CalcSucceeds = RTActivates = DialogOK = true;
            DialogEdit = null;
        }

        internal static unsafe void HandOut(void* holder, Calculation calc) => *(IntPtr*)holder = calc.Com;

        // An optimizer is handed out only once it has results.
        internal static unsafe void HandOutOptimizer(void* holder, Calculation calc) =>
            *(IntPtr*)holder = calc.Results != null ? calc.Com : IntPtr.Zero;

        internal void PrepareAT(int cmdID, bool on) => HostLog.Write($"engine: prepare {(on ? "trading" : "calculation")} (cmd {cmdID})");

        internal bool ActivateRT()
        {
            HostLog.Write($"engine: real time {(RTActivates ? "activated" : "failed")}");
            if (RTActivates)
            {
                RTBackTester.Results = RTBackTester.Name + " results";
            }
            return RTActivates;
        }

        internal void DeactivateRT(int cmdID, object ctx) => HostLog.Write($"engine: real time deactivated (cmd {cmdID}, ctx {ctx ?? "none"})");

        internal void StopATAfterHibernate(int cmdID) => HostLog.Write($"engine: hibernation ended (cmd {cmdID})");

        internal unsafe bool LoadData(void* executer)
        {
            HostLog.Write($"engine: loading data for {Calculation.Of(executer).Name}");
            return true;
        }

        internal unsafe void ShowReport(string kind, IntPtr calc) => HostLog.Write($"report window: {kind} report of {Calculation.Of((void*)calc).Results}");
    }
}

// What a report window shows: the calculation whose results they are.
public struct PerformanceReportResults
{
    public IntPtr Calculation;
}

public struct OptimizationReportResults
{
    public IntPtr Calculation;
}

namespace ITS_Portfolio
{
    using HostStubs;

    public unsafe struct IPortfolioManager
    {
        private IntPtr m_server;

        private Engine Server => ComServers.Server<Engine>(m_server);

        public void PrepareAT(int cmdID, bool on) => Server.PrepareAT(cmdID, on);
        public bool ActivateRT() => Server.ActivateRT();
        public void DeactivateRT(int cmdID, object ctx) => Server.DeactivateRT(cmdID, ctx);
        public void StopATAfterHibernate(int cmdID) => Server.StopATAfterHibernate(cmdID);

        // The engine is its own data loader and automated-trading executer.
        public void GetDataLoader(IPortfolioLoadingDataControlPtr* loader) => ComServers.CreateInstance(loader, "IPortfolioManager");
        public void GetATExecuter(IPortfolioATExecuterPtr* executer) => ComServers.CreateInstance(executer, "IPortfolioManager");
        public void GetBackTester(IPortfolioExecuterPtr* executer) => Engine.HandOut(executer, Engine.BackTester);
        public void GetRTBackTester(IPortfolioExecuterPtr* executer) => Engine.HandOut(executer, Engine.RTBackTester);
        public void GetOptimizer(IPortfolioExecuterPtr* executer) => Engine.HandOut(executer, Engine.CurrentOptimizer);
        public void GetCurrentOptimizer(IOptimizerPtr* optimizer) => Engine.HandOutOptimizer(optimizer, Engine.CurrentOptimizer);
        public void GetClassicOptimizer(IOptimizerPtr* optimizer) => Engine.HandOutOptimizer(optimizer, Engine.ClassicOptimizer);
        public void GetWFOOptimizer(IOptimizerPtr* optimizer) => Engine.HandOutOptimizer(optimizer, Engine.WFOOptimizer);

        public void ShowReport(PerformanceReportResults* results) => Server.ShowReport("performance", results->Calculation);
        public void ShowReport(OptimizationReportResults* results) => Server.ShowReport("optimization", results->Calculation);
    }

    public unsafe struct IPortfolioLoadingDataControl
    {
        private IntPtr m_server;

        // Loads the data of the executer's calculation behind the host's progress window.
        public bool LoadData(IUnknown* executer) => ComServers.Server<Engine>(m_server).LoadData(executer);
    }

    public unsafe struct IPortfolioExecuter
    {
        private IntPtr m_server;

        private Calculation Server => ComServers.Server<Calculation>(m_server);

        // Calculates behind the host's progress window.
        public bool Resolve() => Server.Resolve();

        // False when there are no results.
        public bool GetReportResults(PerformanceReportResults* results)
        {
            results->Calculation = Server.Com;
            return Server.Results != null;
        }
    }
}

namespace ITS_Optimization
{
    using HostStubs;

    public unsafe struct IOptimizer
    {
        private IntPtr m_server;

        public void GetReportResults(OptimizationReportResults* results) => results->Calculation = ComServers.Server<Calculation>(m_server).Com;
    }

    public unsafe struct IOptimizeManager
    {
        private IntPtr m_server;

        // The optimization dialog of the executer's calculation.
        public void CreateResolveDlg(IUnknown* executer, IResolveDlgPtr* dlg) => *(IntPtr*)dlg = (IntPtr)executer;
    }

    public unsafe struct IResolveDlg
    {
        private IntPtr m_server;

        public bool DoModal() => ComServers.Server<Calculation>(m_server).ShowDialog();
    }
}
