using System;
using System.Collections.Generic;
using PMAdapterInterface;
using PMAdapterInterface.portfolio;

namespace PortfolioManagerAdapter.portfolio
{
    /// <summary>
    /// The cells live here: column 0 holds the tradeable symbol, 1..9 the informational ones. After
    /// the rows in use there is always one empty row for entry.
    /// </summary>
    partial class SymbolsGrid
    {
        private const Int32 s_column_count = 10;

        private List<Instrument[]> m_rows = new List<Instrument[]>();

        public virtual Int32 RowCount
        {
            get { return m_rows.Count + 1; }
        }

        public virtual Int32 ColumnCount
        {
            get { return s_column_count; }
        }

        public void InsertRow(Int32 _insert_before)
        {
            m_rows.Insert(_insert_before, new Instrument[s_column_count]);
            m_master.on_grid_change(new GridRange(new GridRC(_insert_before, 0)), ChangeType.Position_Change);
        }

        /// <summary>
        /// The entry row is not a stored row, so deleting it changes nothing.
        /// </summary>
        public void DeleteRow(Int32 _index)
        {
            if (_index < m_rows.Count)
            {
                m_rows.RemoveAt(_index);
                m_master.on_grid_change(new GridRange(new GridRC(_index, 0)), ChangeType.Position_Change);
            }
        }

        /// <summary>
        /// The grid holds no pending bar-by-bar query of its own.
        /// </summary>
        public UInt32 CheckBBQuery()
        {
            return 0;
        }

        /// <summary>
        /// Drops the rows in use that have become wholly empty.
        /// </summary>
        public void Normalize()
        {
            if (0 != m_rows.RemoveAll(row => Array.TrueForAll(row, symbol => symbol.Empty)))
            {
                m_master.on_grid_change(new GridRange(new GridRC(0, 0)), ChangeType.Position_Change);
            }
        }

        public unsafe NativeRef* this[NativeRef* result]
        {
            get { return result; }
        }

        internal String get_cell_string_impl(GridRC _rc)
        {
            Instrument symbol = get_cell_data_impl(_rc);
            return symbol.Empty ? String.Empty : new CResolutionHelper().SymbolInfo2String(symbol);
        }

        internal Instrument get_cell_data_impl(GridRC _rc)
        {
            return _rc.Row < m_rows.Count ? m_rows[_rc.Row][_rc.Column] : new Instrument();
        }

        /// <summary>
        /// Writing a symbol into the entry row (or below it) adds the rows in use up to that row; an
        /// empty cell there is empty already.
        /// </summary>
        internal void set_cell_data_impl(GridRC _rc, Instrument _symbol)
        {
            if (_symbol.Empty && _rc.Row >= m_rows.Count)
            {
                return;
            }
            while (_rc.Row >= m_rows.Count)
            {
                m_rows.Add(new Instrument[s_column_count]);
            }
            m_rows[_rc.Row][_rc.Column] = _symbol;
            m_master.on_grid_change(new GridRange(_rc), ChangeType.Cell_Change);
        }

        internal SymbolAttributes get_cell_attribute_impl(GridRC _rc)
        {
            return new SymbolAttributes();
        }

        internal Object SerializeState
        {
            get { return m_rows.ConvertAll(row => (Instrument[])row.Clone()); }
            set { m_rows = (List<Instrument[]>)value; }
        }
    }
}
