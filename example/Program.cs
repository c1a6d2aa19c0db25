// Plays the host: creates the environment stand-in and the portfolio manager, sets selections, runs
// commands by their CommandID and prints what came of them, then the host log.
using System;
using System.Collections.Generic;
using System.Linq;
using HostStubs;
using PMAdapterInterface.commands;
using PMAdapterInterface.environment;
using PMAdapterInterface.portfolio;
using PortfolioManagerAdapter.portfolio;
using PowerLanguage;

internal static class Program
{
    private static void Main()
    {
        SymbolDictionary.Add("MSFT");
        SymbolDictionary.Add("AAPL");
        var environment = new HostEnvironment();

        using (var manager = new PortfolioManager(environment))
        {
            Console.WriteLine("Registered commands:");
            // CommandID values that share a number compare equal, so Distinct lists each number
            // once. GetCommand throws KeyNotFoundException for an id with no registered command,
            // and that id is left out without a message.
            foreach (CommandID id in Enum.GetValues(typeof(CommandID)).Cast<CommandID>().Distinct())
            {
                try
                {
                    manager.Commands.GetCommand(id);
                    Console.WriteLine($"  {id}");
                }
                catch (KeyNotFoundException)
                {
                }
            }
            Print(manager, "Started");

            // The strategy name is passed as command data, so Run calls Do(data) and not the
            // parameterless Do.
            Run(manager, CommandID.StrategyAdd, "Alpha");

            // Run reads the command state only when it is called, so the symbol row selection and
            // the dialog's picks must be set before InsertInstr runs.
            environment.SymbolList.Set(0);
            var resolution = new Resolution { Size = 5, Type = EResolution.Minute };
            SymbolDialog.Picked = new List<Instrument>
            {
                new Instrument("MSFT") { Resolution = resolution },
                new Instrument("AAPL") { Resolution = resolution }
            };
            Run(manager, CommandID.InstrInsert);

            environment.SignalList.Set(0);
            StrategyDialogs.Signals = new[] { "MACD LE", "MACD SE" };
            Run(manager, CommandID.SignalAdd);
            StrategyDialogs.PMMSignal = "PMM";
            Run(manager, CommandID.SelectPMMSignals);
            Print(manager, "After adding a strategy, symbols and signals");

            // The mode is set before StrategyBackTest so that its UpdateState sees backtesting.
            environment.CurrentMode = Mode.BACKTESTING;
            Run(manager, CommandID.StrategyBackTest);

            // The portfolio is round-tripped through Serialize and the byte-taking constructor.
            // The copy shares the environment and is disposed before the first manager.
            using (var loaded = new PortfolioManager(environment, manager.Serialize()))
            {
                Print(loaded, "Loaded from the saved bytes");
            }
        }

        Console.WriteLine("Host log:");
        foreach (string line in HostLog.Lines)
        {
            Console.WriteLine($"  {line}");
        }
    }

    /// <summary>
    /// UpdateState runs before Enabled is read, so a disabled command is only reported and never
    /// run. Null data selects the parameterless Do, so a command can never receive null as its
    /// data.
    /// </summary>
    private static void Run(PortfolioManager manager, CommandID id, object data = null)
    {
        ICommand command = manager.Commands.GetCommand(id);
        command.UpdateState();
        Console.WriteLine($"{id}: {(command.Enabled ? "enabled" : "disabled")}");
        if (command.Enabled)
        {
            if (data == null)
            {
                command.Do();
            }
            else
            {
                command.Do(data);
            }
        }
    }

    private static void Print(PortfolioManager manager, string title)
    {
        Console.WriteLine($"{title}: PMM signal {manager.PMMSignal ?? "none"}");
        for (int i = 0; i < manager.Strategies.Count; ++i)
        {
            IPortfolioStrategy strategy = manager.Strategies[i];
            Console.WriteLine($"  strategy {i}: {strategy.Name}, {strategy.Signals.Count} signal(s)");
            // The last grid row is skipped and only column 0 is printed. For example, a grid with
            // RowCount 3 prints rows 0 and 1.
            for (int row = 0; row < strategy.Grid.RowCount - 1; ++row)
            {
                Console.WriteLine($"    row {row}: {strategy.Grid.Strings[row, 0]}");
            }
        }
    }
}
