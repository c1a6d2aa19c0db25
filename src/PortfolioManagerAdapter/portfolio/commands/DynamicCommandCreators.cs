using PMAdapterInterface.commands;
using PMAdapterInterface.environment;
using PortfolioManagerAdapter.portfolio.commands.details;

namespace PortfolioManagerAdapter.portfolio.commands
{
    /// <summary>
    /// Builds the drag-and-drop command for the item dragged in the context: tradeable rows when
    /// every dragged range starts in column 0, an informational symbol for other cells, a signal,
    /// or a whole signal list (a strategy).
    /// </summary>
    internal abstract class DragNDropCommandCreator : IDynamicCommandCreator
    {
        public IDynamicCommand create(PortfolioManagerHost _host, ICurrentContext _context)
        {
            ICurrentSymbols symbols = _context as ICurrentSymbols;
            if (null != symbols)
            {
                for (int i = 0; i < symbols.Count; ++i)
                {
                    if (0 != symbols[i].Range.From.Column)
                    {
                        return new DragNDropInformationSymbolCmd(_host, _context);
                    }
                }
                return new DragNDropTradeableSymbolCmd(_host, _context);
            }
            if (_context is ICurrentSignals)
            {
                return new DragNDropSignalCmd(_host, _context);
            }
            return new DragNDropSignalListCmd(_host, _context);
        }
    }

    internal class PMMSignalFormatDraftCreator : DragNDropCommandCreator { }
    internal class PMMSignalFormatWatchCreator : DragNDropCommandCreator { }
    internal class SignalFormatDraftCreator : DragNDropCommandCreator { }
    internal class SignalFormatWatchCreator : DragNDropCommandCreator { }
    internal class StrategyPMMSignalFormatPromoteCreator : DragNDropCommandCreator { }
    internal class SignalPromoteToPricedCreator : DragNDropCommandCreator { }
}
