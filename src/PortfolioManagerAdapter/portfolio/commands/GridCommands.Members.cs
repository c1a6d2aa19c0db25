using System;
using PMAdapterInterface;
using PMAdapterInterface.commands;
using PMAdapterInterface.environment;

namespace PortfolioManagerAdapter.portfolio.commands
{
    internal partial class PasteGridDataCmd
    {
        public override void Do()
        {
            throw new NotImplementedException();
        }
    }

    internal partial class PasteToSymbolListCmd
    {
        public override void Do()
        {
            throw new NotImplementedException();
        }
    }

    internal partial class ImportInstrumentListCmd
    {
        public override void Do()
        {
            throw new NotImplementedException();
        }
    }

    internal partial class DragNDropTradeableSymbolCmd
    {
        private partial class STradeableSymbolPos
        {
            public STradeableSymbolPos(PortfolioManagerHost _host, ICurrentContext _context)
            {
                throw new NotImplementedException();
            }
        }
    }

    internal partial class DragNDropInformationSymbolCmd
    {
        private SCellPos calc_insert_pos(GridRangeOwned _range)
        {
            throw new NotImplementedException();
        }
    }
}
