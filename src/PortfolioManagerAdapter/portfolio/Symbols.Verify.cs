using System;
using System.Collections.Generic;
using PMAdapterInterface;

namespace PortfolioManagerAdapter.portfolio
{
    partial class SymbolsGrid
    {
        /// <summary>
        /// A row in use is bad when it has informational symbols but no tradeable symbol in column 0;
        /// a wholly empty row is not. Each bad row is added as a whole row of this strategy.
        /// </summary>
        public Boolean Verify(IList<GridRangeOwned> _error_ranges)
        {
            Boolean valid = true;
            for (int row = 0; row < RowCount - 1; ++row)
            {
                Boolean informational = false;
                for (int col = 1; col < ColumnCount; ++col)
                {
                    informational |= !Symbols[row, col].Empty;
                }
                if (Symbols[row, 0].Empty && informational)
                {
                    _error_ranges.Add(new GridRangeOwned(m_master.Index, new GridRange(new GridRC(row, 0), new GridRC(row, ColumnCount - 1))));
                    valid = false;
                }
            }
            return valid;
        }
    }
}
