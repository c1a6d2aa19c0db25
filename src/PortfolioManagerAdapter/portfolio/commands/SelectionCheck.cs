using System.Collections.Generic;
using System.Linq;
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

        /// <summary>
        /// The rows in use that the selected ranges cover (only the ranges from column 0 when asked),
        /// each once as (strategy, row), the highest index first so deleting them in turn is safe.
        /// </summary>
        public static IEnumerable<(int id, int row)> selected_rows_bottom_up(ICurrentSymbols _selection, PortfolioManagerHost _host, bool _tradeable_only)
        {
            List<(int id, int row)> rows = new List<(int id, int row)>();
            for (int i = 0; i < _selection.Count; ++i)
            {
                GridRangeOwned range = _selection[i];
                int last = _host.StrategyColl.Get(range.ID).GridInner.RowCount - 1;
                if (!_tradeable_only || 0 == range.Range.From.Column)
                {
                    for (int row = range.Range.From.Row; row <= range.Range.To.Row && row < last; ++row)
                    {
                        rows.Add((range.ID, row));
                    }
                }
            }
            return rows.Distinct().OrderByDescending(r => r.row);
        }
    }
}
