using System;
using System.Collections.Generic;
using PMAdapterInterface;

namespace PortfolioManagerAdapter.portfolio
{
    partial class SymbolsGrid
    {
        public Boolean Verify(IList<GridRangeOwned> _error_ranges)
        {
            throw new NotImplementedException();
        }
    }
}
