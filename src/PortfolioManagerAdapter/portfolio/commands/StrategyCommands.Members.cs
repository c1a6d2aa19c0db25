using System;

namespace PortfolioManagerAdapter.portfolio.commands
{
    internal partial class PasteToStrategyCmd
    {
        private void PasteSymbolList(int _strategy_id)
        {
            throw new NotImplementedException();
        }
    }
}
