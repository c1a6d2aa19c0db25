// Plays the host: creates the environment stand-in and the portfolio manager, runs commands by their
// CommandID and prints what came of them, then the host log.
using System;
using System.Linq;
using HostStubs;
using PMAdapterInterface.commands;
using PortfolioManagerAdapter.portfolio;

internal static class Program
{
    private static void Main()
    {
        SymbolDictionary.Add("MSFT");
        SymbolDictionary.Add("AAPL");
        var environment = new HostEnvironment();

        using (var manager = new PortfolioManager(environment))
        {
            Console.WriteLine("Strategies:");
            for (int i = 0; i < manager.Strategies.Count; ++i)
            {
                Console.WriteLine($"  {i}: {manager.Strategies[i].Name}");
            }

            Console.WriteLine("Registered commands:");
            foreach (CommandID id in Enum.GetValues(typeof(CommandID)).Cast<CommandID>().Distinct())
            {
                try
                {
                    manager.Commands.GetCommand(id);
                    Console.WriteLine($"  {id}");
                }
                catch (System.Collections.Generic.KeyNotFoundException)
                {
                }
            }
        }

        Console.WriteLine("Host log:");
        foreach (string line in HostLog.Lines)
        {
            Console.WriteLine($"  {line}");
        }
    }
}
