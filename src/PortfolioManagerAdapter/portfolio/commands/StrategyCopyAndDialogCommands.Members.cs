using System;
using PortfolioCommon;

namespace PortfolioManagerAdapter.portfolio.commands
{
    internal partial class PasteToStrategyCmd
    {
        /// <summary>
        /// A symbol list on the clipboard becomes new rows at the end of the strategy's grid.
        /// </summary>
        private void PasteSymbolList(int _strategy_id)
        {
            if( IsSymbolListInClipBoard() )
            {
                SelectedSymbolsWrap selection = new SelectedSymbolsWrap( host.Environment.CurrentSymbols, host );
                selection.SelectedSymbols = GenerateSymbolList( _strategy_id );
                selection.Apply();
            }
        }
    }
}
