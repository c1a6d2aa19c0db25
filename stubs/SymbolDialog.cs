// Stands in for the host's symbol dialog (the COM server behind ISelectSymbolDialog) and the symbol list
// it is opened on and hands back (ISelectedSymbolList): it records in the host log what it was asked and
// answers the symbols its caller set.
using System;
using System.Collections.Generic;
using PMAdapterInterface.portfolio;

namespace HostStubs
{
    public static class SymbolDialog
    {
        // The symbols the user picks; null means the dialog is cancelled.
        public static List<Instrument> Picked { get; set; } = new List<Instrument>();
    }

    public sealed class SelectedSymbolList
    {
        internal List<Instrument> Symbols { get; } = new List<Instrument>();
    }

    public sealed class SelectSymbolDialog
    {
        internal bool Show(SelectedSymbolList list, int startPage)
        {
            List<Instrument> picked = SymbolDialog.Picked;
            HostLog.Write($"symbol dialog page {startPage} on [{string.Join(", ", list.Symbols)}]: " +
                          (picked == null ? "cancelled" : string.Join(", ", picked)));
            if (picked == null)
            {
                return false;
            }
            list.Symbols.Clear();
            list.Symbols.AddRange(picked);
            return true;
        }
    }
}

// The symbol list the host's symbol dialog works on (COM).
public struct ISelectedSymbolList
{
    internal IntPtr m_server;

    internal HostStubs.SelectedSymbolList Server => HostStubs.ComServers.Server<HostStubs.SelectedSymbolList>(m_server);

    public void Clear() => Server.Symbols.Clear();

    public void Add(Instrument symbol) => Server.Symbols.Add(symbol);

    public int Count => Server.Symbols.Count;

    public Instrument Get(int index) => Server.Symbols[index];
}

// The host's symbol dialog (COM): opens on the list's symbols at a start page; on OK the list holds the
// symbols picked.
public unsafe struct ISelectSymbolDialog
{
    private IntPtr m_server;

    public bool ShowDialog(ISelectedSymbolList* symbols, int startPage) =>
        HostStubs.ComServers.Server<HostStubs.SelectSymbolDialog>(m_server).Show(symbols->Server, startPage);
}
