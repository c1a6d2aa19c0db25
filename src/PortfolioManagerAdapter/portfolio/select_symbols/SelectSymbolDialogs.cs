using System;
using PMAdapterInterface.portfolio;

namespace PortfolioManagerAdapter.portfolio.select_symbols
{
    /// <summary>
    /// A cell of a strategy's grid that a symbol dialog works on.
    /// </summary>
    internal class SymbolPosition
    {
        public int strategy_id;
        public int row;
        public int col;

        public SymbolPosition(PortfolioCommon.SelectedSymbol _symbol)
        {
            strategy_id = _symbol.StrategyID;
            row = _symbol.Row;
            col = _symbol.Col;
        }
    }

    internal class FormatSymbolDlg
    {
        public FormatSymbolDlg(PortfolioManagerHost _host)
        {
            throw new NotImplementedException();
        }

        public FormatSymbolDlg(PortfolioManagerHost _host, Instrument _symbol)
        {
            throw new NotImplementedException();
        }

        public void ShowDlg(ESelectSymbolStartPage _start_page)
        {
            throw new NotImplementedException();
        }
    }

    internal class SelectSymbolsDlg
    {
        public SelectSymbolsDlg(PortfolioManagerHost _host)
        {
            throw new NotImplementedException();
        }

        public void ShowDlg(ESelectSymbolStartPage _start_page)
        {
            throw new NotImplementedException();
        }
    }

    internal class FormatTradeableSymbolDlg
    {
        public FormatTradeableSymbolDlg(PortfolioManagerHost _host)
        {
            throw new NotImplementedException();
        }

        public void ShowDlg(ESelectSymbolStartPage _start_page)
        {
            throw new NotImplementedException();
        }
    }

    internal class InsertTredableSymbolDlg
    {
        public InsertTredableSymbolDlg(PortfolioManagerHost _host, int _strategy_id)
        {
            throw new NotImplementedException();
        }

        public void ShowDlg(ESelectSymbolStartPage _start_page)
        {
            throw new NotImplementedException();
        }
    }

    internal class InsertInformationSymbolDlg
    {
        public InsertInformationSymbolDlg(PortfolioManagerHost _host)
        {
            throw new NotImplementedException();
        }

        public void ShowDlg(ESelectSymbolStartPage _start_page)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The first empty informational column of the position's row; 0 when the row is full.
        /// </summary>
        public static int CalculateColNumber(SymbolPosition _pos, PortfolioManagerHost _host)
        {
            ISymbolsGrid grid = _host.Strategies[_pos.strategy_id].Grid;
            for (int col = 1; col < grid.ColumnCount; ++col)
            {
                if (grid.Symbols[_pos.row, col].Empty)
                {
                    return col;
                }
            }
            return 0;
        }
    }
}
