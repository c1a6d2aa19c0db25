/*
 * Moves whole rows of strategies' symbol grids, possibly drawn from several strategies, to just
 * before or after a target row. The constructor records every selected row whose range starts at
 * column 0. Do then handles one row at a time: it inserts a destination row, copies each column
 * across, deletes the source row and shifts every recorded position to match the grid edits.
 * Finally it selects the moved block in the destination grid, and GetDropDirection reports none
 * whenever no rows were recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PMAdapterInterface.environment;
using PMAdapterInterface.commands;
using PMAdapterInterface.portfolio;
using PMAdapterInterface;

namespace PortfolioManagerAdapter.portfolio.commands
{
    internal partial class DragNDropTradeableSymbolCmd : BaseDynamicCommand
    {
        private partial class STradeableSymbolPos
        {
            private int m_strategy_id;
            private int m_row_number;
            private DropDirection m_drop_direction;
            /// <summary>
            /// Last valid column index of the strategy's grid, captured at construction so a
            /// full-width selection can be built.
            /// </summary>
            private int m_last_col_number;

            public STradeableSymbolPos(PortfolioManagerHost _host, int StrategyID, int Row)
            {
                m_strategy_id = StrategyID;
                m_row_number = Row;
                ISymbolsGrid grd = _host.StrategyColl.Get(StrategyID).Grid;
                m_last_col_number = grd.ColumnCount - 1;
                m_drop_direction = DropDirection.none;
            }

            public STradeableSymbolPos(STradeableSymbolPos other)
            {
                m_strategy_id = other.m_strategy_id;
                m_row_number = other.m_row_number;
                m_drop_direction = other.m_drop_direction;
                m_last_col_number = other.m_last_col_number;
            }

            /// <summary>
            /// Keeps this row index valid after a row is inserted at other's row in the same
            /// strategy: a row at or below the insertion point moves down one. For example, row 5
            /// becomes 6 for an insertion at 3 or at 5, and stays 5 for one at 7.
            /// </summary>
            public void OnInsertRow(STradeableSymbolPos other)
            {
                if (m_strategy_id == other.m_strategy_id)
                {
                    int current_row_number = m_row_number;
                    if (other.m_row_number <= current_row_number)
                    {
                        m_row_number = current_row_number + 1;
                    }
                }
            }

            /// <summary>
            /// Mirror of OnInsertRow for a deleted row; a position on the deleted row itself also
            /// moves up one. For example, row 5 becomes 4 after deleting row 3 or row 5.
            /// </summary>
            public void OnDeleteRow(STradeableSymbolPos other)
            {
                if (m_strategy_id == other.m_strategy_id)
                {
                    int current_row_number = m_row_number;
                    if (other.m_row_number <= current_row_number)
                    {
                        m_row_number = current_row_number - 1;
                    }
                }
            }

            /// <summary>
            /// Spans row_count rows from this row across every column; for example, row 4, count 3
            /// and last column 5 give (4,0) to (6,5).
            /// </summary>
            public GridRangeOwned ToGridRangeOwned(int row_count)
            {
                GridRC from = new GridRC(m_row_number, 0);
                GridRC to = new GridRC(m_row_number + row_count - 1, m_last_col_number);

                GridRange new_range = new GridRange(from);
                new_range.To = to;
                return
                    new GridRangeOwned(m_strategy_id, new_range);
            }

            /// <summary>
            /// No drop direction means the target position is not usable.
            /// </summary>
            public bool Empty { get { return DropDirection.none == m_drop_direction; } }
            public int StrategyID { get { return m_strategy_id; } }
            public int RowNumber { get { return m_row_number; } set { m_row_number = value; } }
            public DropDirection DropDirection { get { return m_drop_direction; } }
        } // STradeableSymbolPos

        private class CSrcTradeableSymbolsPos
        {
            /// <summary>
            /// One entry per selected row in selection order; Do walks it from the end.
            /// </summary>
            public List<STradeableSymbolPos> m_row_positions;

            public CSrcTradeableSymbolsPos(PortfolioManagerHost _host, ICurrentContext _context)
            {
                m_row_positions = new List<STradeableSymbolPos>();
                ICurrentSymbols current_row_range_collection = _context as ICurrentSymbols;

                if (null != current_row_range_collection && current_row_range_collection.Count > 0)
                {
                    int current_row_range_collection_count = current_row_range_collection.Count;
                    for (int current_row_range_collection_index = 0; current_row_range_collection_index < current_row_range_collection_count; current_row_range_collection_index += 1)
                    {
                        GridRangeOwned current_range = current_row_range_collection[current_row_range_collection_index];
                        // Ranges that do not start at column 0 are skipped, so only full-row
                        // selections are dragged; each row of a multi-row range becomes its own
                        // entry.
                        if (0 == current_range.Range.From.Column)
                        {
                            int row_from = current_range.Range.From.Row;
                            int row_to = current_range.Range.To.Row;
                            for (int row_number = row_from; row_number <= row_to; row_number += 1)
                            {
                                m_row_positions.Add(new STradeableSymbolPos(_host, current_range.ID, row_number));
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Applies the shift to every recorded source row, including rows in other strategies,
            /// which each position ignores.
            /// </summary>
            public void OnInsertRow(STradeableSymbolPos other)
            {
                foreach (STradeableSymbolPos itr_pos in m_row_positions)
                {
                    itr_pos.OnInsertRow(other);
                }
            }

            public void OnDeleteRow(STradeableSymbolPos other)
            {
                foreach (STradeableSymbolPos itr_pos in m_row_positions)
                {
                    itr_pos.OnDeleteRow(other);
                }
            }

            public bool Empty { get { return 0 == m_row_positions.Count; } }
        } // CSrcTradeableSymbolsPos

        public DragNDropTradeableSymbolCmd(PortfolioManagerHost _host, ICurrentContext _context)
            : base(_host)
        {
            try
            {
                CSrcTradeableSymbolsPos _src_symbol_cont = new CSrcTradeableSymbolsPos(host, _context);
                m_src_row_pos = _src_symbol_cont;

                // No whole rows selected means nothing can be dragged, so construction fails and
                // the command is disposed.
                if (_src_symbol_cont.Empty)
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
            STradeableSymbolPos dest_sym_pos = new STradeableSymbolPos(host, _context);
            // left inserts before the target row, while over and right insert after it; any other
            // value throws.
            switch (_destination)
            {
                case DropDirection.left:
                    break;
                case DropDirection.over:
                    dest_sym_pos.RowNumber = dest_sym_pos.RowNumber + 1;
                    break;
                case DropDirection.right:
                    dest_sym_pos.RowNumber = dest_sym_pos.RowNumber + 1;
                    break;
                default:
                    throw new InvalidOperationException("Commnad Disabled!");
            }

            // Nothing is moved when the target position has no drop direction.
            if (!dest_sym_pos.Empty)
            {
                ISymbolsGrid_inner dst_grd_i = host.StrategyColl.Get(dest_sym_pos.StrategyID).GridInner;

                ISymbolsGrid_inner src_grd_i = null;
                int src_position_strategy_id = s_invalid_strategy_id;
                // Walks the source rows from last to first, inserting each at the same target row,
                // so earlier rows end up above later ones and the order is kept. Trace in one
                // grid, rows 1 and 2 dropped at 10: row 2 is copied to 10 and deleted, so the
                // target becomes 9. Row 1 is then copied to 9, pushing the first copy to 10, and
                // deleted, which leaves the copies at 8 and 9 with the target at 8.
                for (int src_position_index = m_src_row_pos.m_row_positions.Count - 1;
                    src_position_index >= 0; src_position_index -= 1)
                {
                    int position_strategy_id = m_src_row_pos.m_row_positions[src_position_index].StrategyID;
                    // The cached source grid is fetched again whenever consecutive positions
                    // belong to different strategies.
                    if (src_position_strategy_id != position_strategy_id)
                    {
                        src_position_strategy_id = position_strategy_id;
                        src_grd_i = host.StrategyColl.Get(src_position_strategy_id).GridInner;
                    }

                    dst_grd_i.InsertRow(dest_sym_pos.RowNumber);
                    // Source positions are shifted before the copy, so that when the target lies
                    // above a source row in the same grid, the copy reads that row at its new
                    // index.
                    m_src_row_pos.OnInsertRow(dest_sym_pos);

                    // Copies as many columns as the destination grid has, reading the source row
                    // at the same column indices.
                    for (int col_number = 0; col_number < dst_grd_i.ColumnCount; col_number += 1)
                    {
                        Instrument src_instr = src_grd_i.Symbols[m_src_row_pos.m_row_positions[src_position_index].RowNumber, col_number];
                        dst_grd_i.Symbols[dest_sym_pos.RowNumber, col_number] = src_instr;
                    }

                    src_grd_i.DeleteRow(m_src_row_pos.m_row_positions[src_position_index].RowNumber);
                    // After the delete, the target and every recorded row, including the deleted
                    // one, move up one if they were at or below it.
                    dest_sym_pos.OnDeleteRow(m_src_row_pos.m_row_positions[src_position_index]);
                    m_src_row_pos.OnDeleteRow(m_src_row_pos.m_row_positions[src_position_index]);
                }

                // Selects from the target's final row down for as many rows as were recorded,
                // covering the moved block.
                host.Environment.CurrentSymbols.SelectAsync(dest_sym_pos.ToGridRangeOwned(m_src_row_pos.m_row_positions.Count));
            }
        }

        public sealed override DropDirection GetDropDirection(ICurrentContext _context)
        {
            // With no recorded rows there is no direction; otherwise the destination position
            // built from the context decides.
            if (m_src_row_pos.Empty)
            {
                return DropDirection.none;
            }

            STradeableSymbolPos dest_sym_pos = new STradeableSymbolPos(host, _context);
            return dest_sym_pos.DropDirection;
        }

        private CSrcTradeableSymbolsPos m_src_row_pos;
    }
}
