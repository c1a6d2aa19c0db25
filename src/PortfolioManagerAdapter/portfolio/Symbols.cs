/*
 * Gives a symbols grid three indexed views: display strings, instruments and attributes. Each view
 * in details keeps the SymbolsGrid and forwards a cell lookup to one of its cell methods. Each
 * (row, column) indexer builds a GridRC and goes through the GridRC indexer, so both forms take
 * the same path. SymbolsGrid builds the three views in its constructor, passing itself, and hands
 * them out through properties. Only the instrument view can write, through set_cell_data_impl.
 */
using System;

namespace PortfolioManagerAdapter.portfolio
{
    namespace details
    {
        class SymbolsGridStrings : PMAdapterInterface.portfolio.ISymbolsGridStrings
        {
            virtual public String this[Int32 row, Int32 column]
            {
                get 
                {
                    PMAdapterInterface.GridRC rc = new PMAdapterInterface.GridRC(row, column);
                    return this[rc];
                }
            }
          
            /// <summary>
            /// The string is produced by the grid on each read; nothing is cached in the view.
            /// </summary>
            virtual public String this[PMAdapterInterface.GridRC rc]
            {
                get 
                {
                    return m_master.get_cell_string_impl(rc);
                }
            }
         
            public SymbolsGridStrings(SymbolsGrid _master)
            {
                m_master = _master;
            }

            private SymbolsGrid m_master;
        }

        class SymbolsGridSymbols : PMAdapterInterface.portfolio.ISymbolsGridSymbols
        {    
            virtual public PMAdapterInterface.portfolio.Instrument this[Int32 row, Int32 column]
            {
                get 
                {
                    PMAdapterInterface.GridRC rc = new PMAdapterInterface.GridRC(row, column);
                    return this[rc];
                }
                set
                {
                    PMAdapterInterface.GridRC rc = new PMAdapterInterface.GridRC(row, column);
                    this[rc] = value;
                }
            }
          
            virtual public PMAdapterInterface.portfolio.Instrument this[PMAdapterInterface.GridRC rc]
            {
                get 
                {
                    return m_master.get_cell_data_impl(rc);
                }

                // Writes go straight to the grid's set_cell_data_impl; the view keeps no copy.
                set 
                {
                    m_master.set_cell_data_impl(rc, value );
                }
            }
         
            public SymbolsGridSymbols(SymbolsGrid _master)
            {
                m_master = _master;
            }

            private SymbolsGrid m_master;
        }

        class SymbolsGridAttributes : PMAdapterInterface.portfolio.ISymbolsGridAttributes
        {
            virtual public PMAdapterInterface.portfolio.SymbolAttributes this[Int32 row, Int32 column]
            {
                get 
                {
                    PMAdapterInterface.GridRC rc = new PMAdapterInterface.GridRC(row, column);
                    return this[rc];
                }          
            }
          
            /// <summary>
            /// Attributes are read-only through this view; there is no setter.
            /// </summary>
            virtual public PMAdapterInterface.portfolio.SymbolAttributes this[PMAdapterInterface.GridRC rc]
            {
                get 
                {
                    return m_master.get_cell_attribute_impl(rc);
                }
            }

            public SymbolsGridAttributes(SymbolsGrid _master)
            {
                m_master = _master;
            }

            private SymbolsGrid m_master;
        }
    }

    partial class SymbolsGrid : ISymbolsGrid_inner, IDisposable
    {
        /// <summary>
        /// Only the disposing path does any work; nothing is released on the finalizer path.
        /// </summary>
        protected virtual void Dispose(Boolean _disposing)
        {
            if (_disposing)
            {
                this.destroy_owned();
            }
        }

        /// <summary>
        /// Releases owned state, then skips finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Only the link to the owning strategy is cleared; the three views still refer to this
        /// grid.
        /// </summary>
        private void destroy_owned()
        {
            m_master = null;
        }

        public virtual PMAdapterInterface.portfolio.ISymbolsGridStrings Strings
        {
            get
            {
                return m_strings_wrap;
            }
        }

        public virtual PMAdapterInterface.portfolio.ISymbolsGridSymbols Symbols
        {
            get
            {
                return m_symbols_wrap;
            }
        }

        public virtual PMAdapterInterface.portfolio.ISymbolsGridAttributes Attributes
        {
            get 
            {
                return m_attributes_wrap;
            }
        }

        public virtual void DeleteSymbolRow(Int32 _index)
        {
            this.DeleteRow(_index);
        }

        /// <summary>
        /// The views receive this grid, so their m_master is the grid, while this class's m_master
        /// is the strategy that owns it.
        /// </summary>
        public SymbolsGrid(Strategy _strategy)
        {
            this.m_master = _strategy;
            m_strings_wrap = new details.SymbolsGridStrings(this);
            m_symbols_wrap = new details.SymbolsGridSymbols(this);
            m_attributes_wrap = new details.SymbolsGridAttributes(this);
        }

        private Strategy m_master;

        private global::PortfolioManagerAdapter.portfolio.details.SymbolsGridStrings m_strings_wrap;
        private global::PortfolioManagerAdapter.portfolio.details.SymbolsGridSymbols m_symbols_wrap;
        private global::PortfolioManagerAdapter.portfolio.details.SymbolsGridAttributes m_attributes_wrap;
    }
}
