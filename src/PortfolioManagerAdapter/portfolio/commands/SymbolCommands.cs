/*
 * Commands that edit the symbol grids of strategies, driven by the current symbol selection: a
 * list of ranges, each tied to a strategy id. Removing and deleting rows go through the rows that
 * SelectionCheck yields, and clearing resets every selected cell to an empty Instrument. Manual
 * edit parses typed text into the first selected cell. The move commands either swap a whole row
 * with the neighbouring row (tradeable symbols) or swap one cell with the next filled cell to its
 * right (informational symbols), and then move the selection to the new place.
 */
using System;

using PMAdapterInterface;
using PMAdapterInterface.portfolio;
using PortfolioManagerAdapter.portfolio.select_symbols;
using PMAdapterInterface.commands;
using PMAdapterInterface.environment;

namespace PortfolioManagerAdapter.portfolio.commands
{
    internal class RemoveTradeableSymbolCmd :  BaseCommand
    {
        public RemoveTradeableSymbolCmd( PortfolioManagerHost _host )
            : base( _host )
        {
            this.AddChangeCategory(ChangesCategory.Strategy_s);
            this.AddChangeCategory(ChangesCategory.Symbols);
        }

        #region ICommand implementation

        /// <summary>
        /// Deletes the rows of the ranges that start at column 0, never the entry row.
        /// </summary>
        public override void Do()
        {
            // Each yielded pair gives the strategy id and the row to delete. DeleteRowCmd makes
            // the same call with false as the last argument.
            foreach ((int id, int row) in SelectionCheck.selected_rows_bottom_up(host.Environment.CurrentSymbols, host, true))
            {
                host.StrategyColl.Get(id).GridInner.DeleteRow(row);
            }
        }

        public override void Do(object _data)
        {
            this.Do();
        }

        public override void DoCmdID(int cmdID)
        {
            this.Do();
        }

        public override bool UpdateState()
        {
            bool old = m_enabled;

            // Enabled only while the selection is on a tradeable symbol.
            m_enabled = is_selected_tradeable_symbol();

            return old != m_enabled;
        }

        #endregion
    }

    internal class ClearInstrumentCmd :  BaseCommand
    {
        public ClearInstrumentCmd(PortfolioManagerHost _host)
            : base(_host)
        {
            this.AddChangeCategory(ChangesCategory.Strategy_s);
            this.AddChangeCategory(ChangesCategory.Symbols);
        }

        #region ICommand implementation

        public override void Do()
        {
            // Every range in the selection is cleared, even when the ranges belong to different
            // strategies.
            for (int i = 0; i < host.Environment.CurrentSymbols.Count; ++i)
            {
                GridRangeOwned range = host.Environment.CurrentSymbols[i];
                ISymbolsGridSymbols symbols = host.StrategyColl.Get(range.ID).GridInner.Symbols;
                // Row and column bounds are inclusive. Example: rows 2 to 3 and columns 0 to 1
                // reset four cells.
                for (int row = range.Range.From.Row; row <= range.Range.To.Row; ++row)
                {
                    for (int col = range.Range.From.Column; col <= range.Range.To.Column; ++col)
                    {
                        // An empty Instrument is written into each cell rather than the row being
                        // removed, so the grid keeps its size.
                        symbols[row, col] = new Instrument();
                    }
                }
            }
        }

        public override void Do(object _data)
        {
            this.Do();
        }

        public override void DoCmdID(int cmdID)
        {
            this.Do();
        }

        public override bool UpdateState()
        {
            bool old = m_enabled;

            // Any non-empty selection enables clearing.
            m_enabled = 0 < host.Environment.CurrentSymbols.Count;

            return old != m_enabled;
        }

        #endregion
    }

    internal class DeleteRowCmd :  BaseCommand
    {
        public DeleteRowCmd( PortfolioManagerHost _host )
            : base( _host )
        {
            this.AddChangeCategory(ChangesCategory.Strategy_s);
            this.AddChangeCategory(ChangesCategory.Symbols);
        }

        #region ICommand implementation

        public override void Do()
        {
            // Rows are deleted one at a time through delete_row, in the order SelectionCheck
            // yields them.
            foreach ((int id, int row) in SelectionCheck.selected_rows_bottom_up(host.Environment.CurrentSymbols, host, false))
            {
                delete_row(id, row);
            }
        }

        public override void Do(object _data)
        {
            this.Do();
        }

        public override void DoCmdID(int cmdID)
        {
            this.Do();
        }

        public override bool UpdateState()
        {
            bool old = m_enabled;

            m_enabled = is_valid_selection();

            return old != m_enabled;
        }

        #endregion

        private bool is_valid_selection()
        {
            // An empty selection disables the command.
            if (host.Environment.CurrentSymbols.Count < 1 )
            {
                return false;
            }

            for (int i = 0; i < host.Environment.CurrentSymbols.Count; ++i)
            {
                GridRangeOwned range = host.Environment.CurrentSymbols[i];
                // One qualifying range is enough to enable the command.
                if(is_present_cells_upper_last_row( range ) )
                {
                    return true;
                }
            }

            return false;
        }

        private bool is_present_cells_upper_last_row( GridRangeOwned range )
        {
            int count = host.StrategyColl.Get( range.ID ).GridInner.RowCount;
            // True when the range starts above the grid's last row. Example: with RowCount 5 the
            // last row is 4, so a range starting at row 3 qualifies and one starting at row 4 does
            // not.
            return ( count-1 > range.Range.From.Row );
        }

        private void delete_row( int strategy_id, int row_number )
        {
            host.StrategyColl.Get( strategy_id ).GridInner.DeleteRow( row_number );
        }
    }

    internal class ManualEditSymbolCmd :  BaseCommand
    {
        public ManualEditSymbolCmd(PortfolioManagerHost _host)
            : base(_host)
        {
            this.AddChangeCategory(ChangesCategory.Strategy_s);
        }

        #region ICommand implementation

        public override void Do()
        {
            // Only the form with data edits a symbol; this form and DoCmdID(int) always throw.
            throw new System.InvalidOperationException("Method not implemented! Call Do(object data)");
        }

        /// <summary>
        /// The typed text is parsed over the cell's symbol into the cell; text that does not parse
        /// opens the format dialog on what was parsed, on the symbol list when the name is unknown.
        /// </summary>
        public override void Do(object _data)
        {
            // Parsing starts from the cell's current instrument, or from the host defaults when
            // that cell is empty. The parser fills the instrument through ref.
            Instrument symbol = get_symbol_info();
            try
            {
                // _data must be the typed text; a value that is not a string throws
                // InvalidCastException.
                new CSymbolInfoParser(host).Parse((string)_data, ref symbol);
            }
            catch (SymbolParseException ex)
            {
                show_format_symbol_dialog(symbol, ex is UnparsedSymbolNameException ? ESelectSymbolStartPage.eFromList : ESelectSymbolStartPage.Start);
                // On a parse error the grid is left unchanged by this method, because
                // apply_symbol_info is skipped.
                return;
            }
            apply_symbol_info(symbol);
        }

        public override void DoCmdID(int cmdID, object _data)
        {
            Do(_data);
        }

        public override void DoCmdID(int cmdID)
        {
            this.Do();
        }

        public override bool UpdateState()
        {
            bool old = m_enabled;
            
            m_enabled = host.Environment.CurrentSymbols.Count > 0;
            
            return old != m_enabled;
        }

        #endregion

        private void show_format_symbol_dialog( Instrument _symbol, ESelectSymbolStartPage _start_page )
        {
            FormatSymbolDlg dialog = new FormatSymbolDlg(
                    host,
                    _symbol );
            
            dialog.ShowDlg( _start_page );
        }


        private void apply_symbol_info( Instrument _symbol )
        {
            // The write goes through host.Strategies[id].Grid, while get_symbol_info reads through
            // StrategyColl.Get(id).GridInner.
            ISymbolsGrid symbols = host.Strategies[
                    host.Environment.CurrentSymbols[0].ID].Grid;
            
            // Only the top-left cell of the first selected range is written; any other selected
            // cells keep their symbols.
            symbols.Symbols[
                    host.Environment.CurrentSymbols[0].Range.From] = _symbol;
        }

        private Instrument get_symbol_info()
        {
            GridRangeOwned range = host.Environment.CurrentSymbols[0];

            Instrument symbol = host.StrategyColl.Get(
                    range.ID).GridInner.Symbols[range.Range.From];

            // An empty cell yields the host's default instrument, so typed text is parsed over
            // those defaults.
            return symbol.Empty ? host.DefaultSymbolInfo.Defaults : symbol;
        }
    }

    abstract internal class MoveTradeableSymbolBaseCmd :  BaseCommand
    {
        protected abstract eMoveDirection direction();
        protected abstract bool check_selection();

        public MoveTradeableSymbolBaseCmd( PortfolioManagerHost _host )
            : base( _host )
        {
            this.AddChangeCategory(ChangesCategory.Strategy_s);
            this.AddChangeCategory(ChangesCategory.Symbols);
        }

        #region ICommand implementation

        /// <summary>
        /// Swaps the first selected row with its neighbour in direction() and selects it there.
        /// </summary>
        public override void Do()
        {
            // Only the first selected range is used, and its starting row is the row that moves.
            GridRangeOwned range = host.Environment.CurrentSymbols[0];
            ISymbolsGrid_inner grid = host.StrategyColl.Get(range.ID).GridInner;
            int row = range.Range.From.Row;
            // The result of direction() is cast to int and added to the row as it is, so the
            // enum's numeric value is the row step.
            int other = row + (int)direction();
            // Every column is swapped, so the whole row changes places with its neighbour.
            for (int col = 0; col < grid.ColumnCount; ++col)
            {
                Instrument symbol = grid.Symbols[row, col];
                grid.Symbols[row, col] = grid.Symbols[other, col];
                grid.Symbols[other, col] = symbol;
            }
            // The selection is moved to the row's new position, spanning all of its columns.
            SelectedRow(range.ID, other);
        }

        public override void Do(object _data)
        {
            this.Do();
        }

        public override void DoCmdID(int cmdID)
        {
            this.Do();
        }

        public override bool UpdateState()
        {
            // Receives the ref result of is_select_tradeable_symbol_row, which is not used here.
            bool dummy = false;
            bool old = m_enabled;
            
            if( host.Environment.CurrentSymbols.Count == 0 )
            {
                m_enabled = false;
            }
            else
            {
                // Enabled when either a tradeable row or a single tradeable cell is selected, and
                // the subclass's edge check passes.
                if( ( is_select_tradeable_symbol_row( ref dummy ) ||
                      ( is_single_cell_selection() && is_selected_tradeable_symbol() ) ) &&
                      check_selection() )
                {
                    m_enabled = true;
                }
                else
                {
                    m_enabled = false;
                }
            }

            return old != m_enabled;
        }

        #endregion

        protected void SelectedRow( int strategy_id, int row_number )
        {
            // The new range runs from column 0 to ColumnCount - 1 of that strategy's grid.
            GridRC from = new GridRC( row_number, 0 );

            int col_cnt = host.StrategyColl.Get(
                strategy_id).Grid.ColumnCount;
            
            GridRC to = new GridRC( row_number, col_cnt-1 );
            GridRange range = new GridRange( from );
            range.To = to;

            GridRangeOwned gr_range = new GridRangeOwned( strategy_id, range );
            host.Environment.CurrentSymbols.SelectAsync( gr_range );
        }
    }

    abstract internal class MoveInformationalSymbolBaseCmd :  BaseCommand
    {
        protected abstract int offset();
        protected abstract bool check_selection();

        public MoveInformationalSymbolBaseCmd( PortfolioManagerHost _host )
            : base( _host )
        {
            this.AddChangeCategory(ChangesCategory.Strategy_s);
            this.AddChangeCategory(ChangesCategory.Symbols);
        }

        #region ICommand implementation

        /// <summary>
        /// Swaps the selected cell with the cell offset() columns away and selects it there.
        /// </summary>
        public override void Do()
        {
            GridRangeOwned range = host.Environment.CurrentSymbols[0];
            ISymbolsGridSymbols symbols = host.StrategyColl.Get(range.ID).GridInner.Symbols;
            int row = range.Range.From.Row;
            int col = range.Range.From.Column;
            // The subclass gives the column distance to the cell to swap with.
            int other = col + offset();
            Instrument symbol = symbols[row, col];
            symbols[row, col] = symbols[row, other];
            symbols[row, other] = symbol;
            SelectedCell(range.ID, row, other);
        }

        public override void Do(object _data)
        {
            this.Do();
        }

        public override void DoCmdID(int cmdID)
        {
            this.Do();
        }

        public override bool UpdateState()
        {
            bool old = m_enabled;

            // Enabled only for a single, non-empty cell that is not a tradeable symbol, and only
            // when the subclass's check passes.
            m_enabled = is_single_cell_selection() &&
                        !is_selected_tradeable_symbol() &&
                        !is_selected_cell_empty() &&
                        check_selection();
            
            return old != m_enabled;
        }

        #endregion
        protected void SelectedCell( int strategy_id, int row_number, int col_number )
        {
            // From and To are the same cell, so exactly one cell is selected.
            GridRC from = new GridRC( row_number, col_number );
            GridRC to = new GridRC( row_number, col_number );
            GridRange range = new GridRange( from );
            range.To = to;

            GridRangeOwned gr_range = new GridRangeOwned( strategy_id, range );
            host.Environment.CurrentSymbols.SelectAsync( gr_range );
        }
    }

    internal class MoveTradeableSymbolDownCmd : MoveTradeableSymbolBaseCmd
    {
        public MoveTradeableSymbolDownCmd( PortfolioManagerHost _host )
            : base( _host )
        {
        }

        override protected eMoveDirection direction()
        {
            return eMoveDirection.down;
        }

        override protected bool check_selection()
        {
            GridRangeOwned range = host.Environment.CurrentSymbols[0];
            // Moving down is allowed only when the start row lies above the grid's last row.
            return host.StrategyColl.Get(
                range.ID).GridInner.RowCount - 1 > range.Range.From.Row;
        }
    }

    internal class MoveTradeableSymbolUpCmd : MoveTradeableSymbolBaseCmd
    {
        public MoveTradeableSymbolUpCmd( PortfolioManagerHost _host )
            : base( _host )
        {
        }

        override protected eMoveDirection direction()
        {
            return eMoveDirection.up;
        }

        override protected bool check_selection()
        {
            GridRangeOwned range = host.Environment.CurrentSymbols[0];
            // Moving up is allowed only when the start row is not row 0.
            return 0 < range.Range.From.Row;
        }
    }

    internal class MoveInformationSymbolDownCmd : MoveInformationalSymbolBaseCmd
    {
        public MoveInformationSymbolDownCmd( PortfolioManagerHost _host )
            : base( _host )
        {
        }

        override protected int offset()
        {
            // Starts at 1 and grows by one for each empty cell to the right, stopping at the first
            // filled one. Example: with column 2 selected, columns 3 and 4 empty and column 5
            // filled, the offset is 3, so the swap is with column 5.
            int offset = 1;
            GridRangeOwned range = host.Environment.CurrentSymbols[0];
            GridRange gr_range = range.Range;

            // Scans columns up to 9. If none were filled the offset would reach 10 minus the
            // column, which check_selection prevents by requiring a filled cell within that span.
            for( uint col = (uint)(gr_range.From.Column+1); col < 10u; ++col )
            {
                gr_range = range.Range;
                Instrument symbol = host.StrategyColl.Get(
                        range.ID).GridInner.Symbols[gr_range.From.Row,(int)col];
            
                if( !symbol.Empty )
                {
                    break;
                }

                ++offset;
            }

            return offset;
        }

        override protected bool check_selection()
        {
            GridRangeOwned range = host.Environment.CurrentSymbols[0];
            // Scans from column 9 back to the column just right of the selection. The command is
            // enabled only if some cell there is filled, which guarantees that offset() stops on a
            // filled cell.
            for (int col = 9;
                     col > range.Range.From.Column;
                     --col)
            {
                Instrument symbol = host.StrategyColl.Get(
                        range.ID).GridInner.Symbols[range.Range.From.Row, col];
                
                if( !symbol.Empty )
                {
                    return true;
                }
            }

            return false;
        }
    }
}
