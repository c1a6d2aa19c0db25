using PMAdapterInterface;
using PMAdapterInterface.environment;

namespace PortfolioManagerAdapter.portfolio.commands
{
    internal static class SelectionCheck
    {
        /// <summary>
        /// True when every selected range covers whole rows in use, from column 0 to the grid's
        /// last column. The flag tells whether all of those rows hold a tradeable symbol.
        /// </summary>
        public static bool is_select_tradeable_symbol_row(ICurrentSymbols _selection, ref bool _has_tradable, PortfolioManagerHost _host)
        {
            if (0 == _selection.Count)
            {
                return false;
            }
            _has_tradable = true;
            for (int i = 0; i < _selection.Count; ++i)
            {
                GridRangeOwned range = _selection[i];
                ISymbolsGrid_inner grid = _host.StrategyColl.Get(range.ID).GridInner;
                if (0 != range.Range.From.Column || grid.ColumnCount - 1 != range.Range.To.Column ||
                    range.Range.To.Row >= grid.RowCount - 1)
                {
                    return false;
                }
                for (int row = range.Range.From.Row; row <= range.Range.To.Row; ++row)
                {
                    if (grid.Symbols[row, 0].Empty)
                    {
                        _has_tradable = false;
                    }
                }
            }
            return true;
        }
    }
}
