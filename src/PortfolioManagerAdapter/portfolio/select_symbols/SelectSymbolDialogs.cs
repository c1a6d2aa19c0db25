using System;
using System.Collections.Generic;
using PMAdapterInterface;
using PMAdapterInterface.portfolio;
using PortfolioCommon;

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

    /// <summary>
    /// The host's symbol dialog opened on the symbols of some cells: the symbols picked go into
    /// those cells in order; a cancelled dialog changes nothing.
    /// </summary>
    internal abstract class SymbolDlgBase
    {
        protected readonly PortfolioManagerHost m_host;
        protected readonly List<SymbolPosition> m_positions = new List<SymbolPosition>();
        protected readonly List<Instrument> m_symbols = new List<Instrument>();

        protected SymbolDlgBase(PortfolioManagerHost _host)
        {
            m_host = _host;
        }

        protected void take_selected(Predicate<SelectedSymbol> _take)
        {
            foreach (SelectedSymbol symbol in new SelectedSymbolsWrap(m_host.Environment.CurrentSymbols, m_host).SelectedSymbols)
            {
                if (_take(symbol))
                {
                    m_positions.Add(new SymbolPosition(symbol));
                    m_symbols.Add(symbol.Symbol);
                }
            }
        }

        public virtual void ShowDlg(ESelectSymbolStartPage _start_page)
        {
            List<Instrument> picked = show_dialog(_start_page);
            for (int i = 0; i < picked.Count && i < m_positions.Count; ++i)
            {
                set_symbol(m_positions[i], picked[i]);
            }
        }

        protected void set_symbol(SymbolPosition _pos, Instrument _symbol)
        {
            m_host.Strategies[_pos.strategy_id].Grid.Symbols[_pos.row, _pos.col] = _symbol;
        }

        /// <summary>
        /// Hands m_symbols to the dialog through the host's symbol list and returns what the list
        /// holds after OK, nothing after Cancel.
        /// </summary>
        protected unsafe List<Instrument> show_dialog(ESelectSymbolStartPage _start_page)
        {
            ISelectedSymbolListPtr list_ptr;
            Module1.CreateInstance(&list_ptr, null, null, 1u);
            ISelectedSymbolList* list = Module1.GetSelectedSymbolList(&list_ptr);
            list->Clear();
            foreach (Instrument symbol in m_symbols)
            {
                list->Add(symbol);
            }

            // Module1 has no creation overload for the dialog's holder; it is filled like the
            // universal parser's.
            ISelectSymbolDialogPtr dialog_ptr;
            Module1.SetNull(&dialog_ptr);
            int hr = HostStubs.ComServers.CreateInstance(&dialog_ptr, "ISelectSymbolDialog");
            if (hr < 0)
            {
                Module1._com_issue_error(hr);
            }

            List<Instrument> picked = new List<Instrument>();
            if (Module1.GetSelectSymbolDialog(&dialog_ptr)->ShowDialog(list, (int)_start_page))
            {
                for (int i = 0; i < list->Count; ++i)
                {
                    picked.Add(list->Get(i));
                }
            }
            return picked;
        }
    }

    /// <summary>
    /// Re-formats the selected non-empty cells, or the first selected cell starting from a given
    /// symbol.
    /// </summary>
    internal class FormatSymbolDlg : SymbolDlgBase
    {
        public FormatSymbolDlg(PortfolioManagerHost _host)
            : base(_host)
        {
            take_selected(symbol => !symbol.Symbol.Empty);
        }

        public FormatSymbolDlg(PortfolioManagerHost _host, Instrument _symbol)
            : base(_host)
        {
            GridRangeOwned range = _host.Environment.CurrentSymbols[0];
            m_positions.Add(new SymbolPosition(new SelectedSymbol(range.ID, range.Range.From.Row, range.Range.From.Column, _symbol)));
            m_symbols.Add(_symbol);
        }
    }

    /// <summary>
    /// Formats or fills every selected cell, the empty ones too.
    /// </summary>
    internal class SelectSymbolsDlg : SymbolDlgBase
    {
        public SelectSymbolsDlg(PortfolioManagerHost _host)
            : base(_host)
        {
            take_selected(symbol => true);
        }
    }

    /// <summary>
    /// Formats the selected tradeable symbols (column 0).
    /// </summary>
    internal class FormatTradeableSymbolDlg : SymbolDlgBase
    {
        public FormatTradeableSymbolDlg(PortfolioManagerHost _host)
            : base(_host)
        {
            take_selected(symbol => 0 == symbol.Col && !symbol.Symbol.Empty);
        }
    }

    /// <summary>
    /// The symbols picked become new rows of the strategy's grid, at its entry row.
    /// </summary>
    internal class InsertTredableSymbolDlg : SymbolDlgBase
    {
        private int m_strategy_id;

        public InsertTredableSymbolDlg(PortfolioManagerHost _host, int _strategy_id)
            : base(_host)
        {
            m_strategy_id = _strategy_id;
        }

        public override void ShowDlg(ESelectSymbolStartPage _start_page)
        {
            ISymbolsGrid grid = m_host.Strategies[m_strategy_id].Grid;
            foreach (Instrument symbol in show_dialog(_start_page))
            {
                grid.Symbols[grid.RowCount - 1, 0] = symbol;
            }
        }
    }

    /// <summary>
    /// The symbols picked go into the free informational columns of the first selected cell's row.
    /// </summary>
    internal class InsertInformationSymbolDlg : SymbolDlgBase
    {
        public InsertInformationSymbolDlg(PortfolioManagerHost _host)
            : base(_host)
        {
            m_positions.Add(new SymbolPosition(new SelectedSymbolsWrap(_host.Environment.CurrentSymbols, _host).SelectedSymbols[0]));
        }

        public override void ShowDlg(ESelectSymbolStartPage _start_page)
        {
            SymbolPosition pos = m_positions[0];
            foreach (Instrument symbol in show_dialog(_start_page))
            {
                pos.col = CalculateColNumber(pos, m_host);
                if (0 == pos.col)
                {
                    break;
                }
                set_symbol(pos, symbol);
            }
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
