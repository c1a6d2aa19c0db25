/*
 * Two commands that open symbol formatting dialogs at their start page. The variant without adding
 * requires at least one non-empty symbol in the current selection. The variant with adding opens
 * the select-symbols dialog whenever anything is selected, including empty cells, and also
 * registers the Selected change category. Both throw rather than run while disabled.
 */
using System;

namespace PortfolioManagerAdapter.portfolio.commands
{
	//---------------------------------------------------------------------------------
	internal class FormatInstrumentsWithoutAddingCmd : PortfolioManagerAdapter.portfolio.commands.BaseCommand
	{
		public FormatInstrumentsWithoutAddingCmd(PortfolioManagerHost _host)
			: base(_host)
		{
			try
			{
                base.AddChangeCategory(PMAdapterInterface.environment.ChangesCategory.Current);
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
            // Callers are expected to check Enabled first, because running a disabled command is
            // an error rather than a no-op.
            if (!Enabled)
                throw new System.InvalidOperationException("Command not enabled!");

            select_symbols.FormatSymbolDlg fmt_dlg = new select_symbols.FormatSymbolDlg(host);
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

            System.Collections.Generic.List<PortfolioCommon.SelectedSymbol> selection = new PortfolioCommon.SelectedSymbolsWrap(this.host.Environment.CurrentSymbols, this.host).SelectedSymbols;

            // An empty selection disables the command outright; otherwise one non-empty symbol is
            // enough, so three selected cells with only the last one filled still enable it.
            if (selection.Count > 0)
            {
                m_enabled = false;
                for (int i = 0; i < selection.Count; i++)
                {
                    PMAdapterInterface.portfolio.Instrument symbol = selection[i].Symbol;
                    if (!symbol.Empty)
                    {
                        m_enabled = true;
                        break;
                    }
                    
                }
            }
            else
                m_enabled = false;

            return (enabled != m_enabled);
		}
	}
	//---------------------------------------------------------------------------------
	internal class FormatInstrumentsWithAddingCmd : PortfolioManagerAdapter.portfolio.commands.BaseCommand
	{
		public FormatInstrumentsWithAddingCmd(PortfolioManagerHost _host)
			: base(_host)
		{
			try
			{
                base.AddChangeCategory(PMAdapterInterface.environment.ChangesCategory.Current);
                // Registered in addition to Current, unlike the variant without adding.
                base.AddChangeCategory(PMAdapterInterface.environment.ChangesCategory.Selected);
					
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

            select_symbols.SelectSymbolsDlg fmt_dlg = new select_symbols.SelectSymbolsDlg(this.host);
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

            // Only the count matters here, so a selection made up only of empty cells still
            // enables the dialog.
            m_enabled = host.Environment.CurrentSymbols.Count > 0;

            return (enabled != m_enabled);
		}

	}//class end
}//name space end
