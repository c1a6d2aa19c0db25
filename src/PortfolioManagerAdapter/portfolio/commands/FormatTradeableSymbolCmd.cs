/*
 * Opens the tradeable-symbol formatting dialog at its start page and registers the Current change
 * category. The command is enabled only when the first selected cell lies in column 0 and holds a
 * non-empty symbol, and Do throws while it is disabled.
 */
using System;
using PMAdapterInterface.portfolio;
using PMAdapterInterface.environment;
using PortfolioCommon;

namespace PortfolioManagerAdapter.portfolio.commands
{
    //---------------------------------------------------------------------------
    internal class FormatTradeableSymbolCmd : PortfolioManagerAdapter.portfolio.commands.BaseCommand
    {
        public FormatTradeableSymbolCmd(PortfolioManagerHost _host)
            : base(_host)
        {
            try
            {
                base.AddChangeCategory(ChangesCategory.Current);
            }
            catch
            {
                Dispose(true);
                throw;
            }
        }

        public override void Do(object _data)
        {
            Do();
        }

        public override void Do()
        {
            if (!Enabled)
                throw new System.InvalidOperationException("Command not enabled!");

            select_symbols.FormatTradeableSymbolDlg fmt_dlg = new select_symbols.FormatTradeableSymbolDlg(host);
            fmt_dlg.ShowDlg(ESelectSymbolStartPage.Start);
        }

        public override void DoCmdID(int cmdID, object _data)
        {
            throw new NotImplementedException();
        }

        public override void DoCmdID(int cmdID)
        {
            Do();
        }

        public override bool UpdateState()
        {
            bool enabled = m_enabled;

            System.Collections.Generic.List<SelectedSymbol> selection = new SelectedSymbolsWrap(
                this.host.Environment.CurrentSymbols, this.host).SelectedSymbols;

            m_enabled = false;
            if (selection.Count > 0)
            {
                m_enabled = true;
                // Only the first selected entry is examined. A selection that starts at column 0
                // with a symbol enables the command whatever the other entries are, while one that
                // starts at column 1 disables it even if column 0 appears later in the list.
                if (selection[0].Col == 0 && !selection[0].Symbol.Empty)
                    m_enabled = true;
                else
                    m_enabled = false;
            }

            return (enabled != m_enabled);
        }
    }
}
