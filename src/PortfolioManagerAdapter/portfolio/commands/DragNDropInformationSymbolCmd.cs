/*
 * Moves one instrument from a single grid cell outside column 0 to a cell beside or onto a drop
 * target, possibly in another strategy's grid. The constructor reads the source cell from the
 * current selection and checks it, throwing if the cell is not usable. GetDropDirection and Do
 * both find the target by passing a single selected range to calc_insert_pos. Do writes the source
 * instrument into the target cell, clears the source cell and then selects the target so the
 * selection follows the moved symbol.
 */
using System;
using PMAdapterInterface.environment;
using PMAdapterInterface.commands;
using PortfolioCommon;
using PMAdapterInterface.portfolio;
using PMAdapterInterface;

namespace PortfolioManagerAdapter.portfolio.commands
{
    internal partial class DragNDropInformationSymbolCmd : BaseDynamicCommand
    {
        /// <summary>
        /// Mutable grid position used for the drop target; direction starts as none, and Do shifts
        /// the column in place before writing.
        /// </summary>
        private class SCellPos
        {
            /// <summary>
            /// Takes the range's From corner, so a multi-cell range becomes its first cell.
            /// </summary>
            public SCellPos(GridRangeOwned _range_owned)
            {
                strategy_id = _range_owned.ID;
                row = _range_owned.Range.From.Row;
                col = _range_owned.Range.From.Column;
                direction = DropDirection.none;
            }

            /// <summary>
            /// Builds a one-cell range whose From and To are the same coordinate, used to select
            /// the target after the move.
            /// </summary>
            public GridRangeOwned ToGridRangeOwned()
            {
                GridRC _rc = new GridRC(row, col);
                GridRange new_range = new GridRange(_rc);
                new_range.To = _rc;
                return
                    new GridRangeOwned(strategy_id, new_range);
            }

            public int strategy_id;
            public int row;
            public int col;
            public DropDirection direction;
        }

        private class SSelectedCell
        {
            /// <summary>
            /// Returns -1 for strategy, row and column and an empty instrument unless the context
            /// is exactly one symbol range; the constructor turns those defaults into an exception.
            /// </summary>
            public static SelectedSymbol ExtractSourceCell(PortfolioManagerHost _host, ICurrentContext _context)
            {
                ICurrentSymbols _symbols = _context as ICurrentSymbols;

                int _strategy_id = -1;
                int _row = -1;
                int _col = -1;
                Instrument _symbol = new Instrument("");

                if (null != _symbols && 1 == _symbols.Count)
                {
                    GridRangeOwned _range_owned = _symbols[0];

                    _strategy_id = _range_owned.ID;
                    ISymbolsGrid grd = _host.StrategyColl.Get(_strategy_id).Grid;
                    _row = _range_owned.Range.From.Row;
                    _col = _range_owned.Range.From.Column;

                    // Column 0 is never taken as the source, and a cell is read only when the
                    // column 0 cell of its row is non-empty; otherwise the result keeps the empty
                    // instrument.
                    if (_row >= 0 && _col > 0)
                    {
                        Instrument _symbol0 = grd.Symbols[_row, 0];

                        if (!_symbol0.Empty)
                        {
                            _symbol = grd.Symbols[_row, _col];
                        }
                    }
                }

                return
                    new SelectedSymbol(_strategy_id, _row, _col, _symbol);
            }
        }

        public DragNDropInformationSymbolCmd(PortfolioManagerHost _host, ICurrentContext _context)
            : base(_host)
        {
            // Any failed check disposes the partly built command before rethrowing, so callers
            // never get an instance that failed validation.
            try
            {
                SelectedSymbol _selection = SSelectedCell.ExtractSourceCell(host, _context);
                m_src_symbol = _selection;

                // Catches both a column 0 selection and the -1 defaults from ExtractSourceCell.
                if (_selection.Col < 1)
                {
                    throw new InvalidOperationException("Invalid Context");
                }

                if (m_src_symbol.Row < 0)
                {
                    throw new InvalidOperationException("Invalid Context");
                }

                Instrument _symbol = m_src_symbol.Symbol;

                if (_symbol.Empty)
                {
                    throw new InvalidOperationException("Invalid Context");
                }

            }
            catch (Exception)
            {
                Dispose(true);
                throw;
            }
        }

        public sealed override void Do(ICurrentContext _context, DropDirection _destination)
        {
            ICurrentSymbols _symbols = _context as ICurrentSymbols;

            SCellPos _dst_pos;

            if (null != _symbols && 1 == _symbols.Count)
            {
                _dst_pos = calc_insert_pos(_symbols[0]);

                // left and right move the target one column and over keeps the target cell itself;
                // any other value, none included, throws before either grid is touched. For
                // example, target column 3 dropped left writes to column 2.
                switch (_destination)
                {
                case DropDirection.left:
                    _dst_pos.col--;
                    break;
                case DropDirection.over:
                    break;
                case DropDirection.right:
                    _dst_pos.col++;
                    break;
                default:
                    throw new InvalidOperationException("Invalid DropDirection");
                };

                ISymbolsGrid grd = host.StrategyColl.Get(_dst_pos.strategy_id).Grid;
                Instrument _src = m_src_symbol.Symbol;
                // The target grid and the source grid are looked up separately because the source
                // may belong to a different strategy.
                grd.Symbols[_dst_pos.row, _dst_pos.col] = _src;

                ISymbolsGrid grd_src = host.StrategyColl.Get(m_src_symbol.StrategyID).Grid;
                grd_src.Symbols[m_src_symbol.Row, m_src_symbol.Col] = new Instrument();

                // Selects only the single target cell, built from the adjusted column.
                host.Environment.CurrentSymbols.SelectAsync(_dst_pos.ToGridRangeOwned());
            }
            else
            {
                throw new InvalidOperationException("Invalid Context");
            }
        }

        public sealed override DropDirection GetDropDirection(ICurrentContext _context)
        {
            ICurrentSymbols _symbols = _context as ICurrentSymbols;

            if (null != _symbols && 1 == _symbols.Count)
            {
                SCellPos _dst_pos = calc_insert_pos(_symbols[0]);

                return
                    _dst_pos.direction;
            }
            else
            {
                return DropDirection.none;
            }
        }

        /// <summary>
        /// Scans the given row from column 1, never column 0, and returns the first empty column,
        /// or -1 when every column from 1 to the last is filled.
        /// </summary>
        private int FindFirstEmptyCol(SCellPos paste_pos)
        {
            ISymbolsGrid grd = host.StrategyColl.Get(paste_pos.strategy_id).Grid;
            for (int col = 1; col < grd.ColumnCount; ++col)
            {
                Instrument cell = grd.Symbols[paste_pos.row, col];
                if (cell.Empty)
                {
                    return col;
                }
            }

            return -1;
        }

        /// <summary>
        /// Source cell captured and checked in the constructor, read by Do for both the instrument
        /// to copy and the cell to clear.
        /// </summary>
        private SelectedSymbol m_src_symbol;
    }
}
