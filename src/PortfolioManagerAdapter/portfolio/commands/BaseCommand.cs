/*
 * Base class for portfolio commands that run against a PortfolioManagerHost. It keeps the host
 * until disposal, and the host accessor throws once the host has been released. It also gives
 * subclasses selection predicates built on the environment's CurrentSymbols list of owned grid
 * ranges. Most predicates first require exactly one selected range, then inspect its starting cell
 * against the owning strategy's inner grid.
 */
using PMAdapterInterface;
using PMAdapterInterface.commands;
using PMAdapterInterface.environment;
using PMAdapterInterface.portfolio;
using PortfolioManagerAdapter.portfolio.commands.details;
using System.Runtime.ExceptionServices;

namespace PortfolioManagerAdapter.portfolio.commands
{
    internal abstract class BaseCommand : PortfolioCommon.BaseCommand, System.IDisposable
    {
        protected PortfolioManagerHost m_host;

        protected BaseCommand(PortfolioManagerHost _host) : base(_host.Environment)
        {
            m_host = _host;
        }

        /// <summary>
        /// Any data argument is dropped here, and the call reaches the subclass's parameterless
        /// Do().
        /// </summary>
        public override void Do(object _data) { Do(); }

        public abstract override void Do();
        /// <summary>
        /// The command ID is not forwarded: the call goes through Do(object), which by default ends
        /// in the parameterless Do().
        /// </summary>
        public override void DoCmdID(int cmdID, object _data) { Do(_data); }
        public abstract override void DoCmdID(int cmdID);

        private void release_host()
        {
            this.m_host = null;
        }

        protected PortfolioManagerHost host
        {
            get
            {
                PortfolioManagerHost portfolioManagerHost = this.m_host;
                if (portfolioManagerHost == null)
                {
                    throw new System.ObjectDisposedException("");
                }
                return portfolioManagerHost;
            }
        }

        /// <summary>
        /// True only when there is exactly one selected range and that range covers a single cell.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        protected bool is_single_cell_selection()
        {
            if (!this.is_selected_permanent_range())
            {
                return false;
            }
            GridRange range = this.host.Environment.CurrentSymbols[0].Range;
            return range.IsSingleCell;
        }

        /// <summary>
        /// The single-cell check runs first, so the column test below only sees a selection of
        /// exactly one range.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        protected bool is_selected_single_tradeable_symbol()
        {
            return this.is_single_cell_selection() && this.is_selected_tradeable_symbol();
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        protected bool is_selected_tradeable_symbol()
        {
            // An empty selection is rejected before index 0 is read. Otherwise only the first
            // range's starting column is checked, and it must be column 0.
            if (0 == this.host.Environment.CurrentSymbols.Count)
            {
                return false;
            }
            GridRC from = this.host.Environment.CurrentSymbols[0].Range.From;
            return 0 == from.Column;
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        protected bool is_selected_last_row()
        {
            if (!this.is_single_cell_selection())
            {
                return false;
            }
            GridRangeOwned item = this.host.Environment.CurrentSymbols[0];
            GridRC from = item.Range.From;
            // The last row is the strategy grid's RowCount minus one. For example, with 5 rows,
            // only a selected cell in row 4 returns true.
            int last_row = this.host.StrategyColl.Get(item.ID).GridInner.RowCount - 1;
            return from.Row == last_row;
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        protected bool is_selected_cell_empty()
        {
            if (!this.is_selected_permanent_range())
            {
                return false;
            }
            GridRangeOwned item = this.host.Environment.CurrentSymbols[0];
            GridRC from = item.Range.From;
            // The instrument is read from the cell where the single selected range starts, in the
            // grid of the strategy that owns that range.
            Instrument instrument = this.host.StrategyColl.Get(item.ID).GridInner.Symbols[from];
            return instrument.Empty;
        }

        /// <summary>
        /// Exactly one range must be selected; zero or several ranges both give false.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        protected bool is_selected_permanent_range()
        {
            return 1 == this.host.Environment.CurrentSymbols.Count;
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        protected bool is_select_tradeable_symbol_row(ref bool has_tradable)
        {
            // Delegates to SelectionCheck with the whole selection list, which may also set
            // has_tradable through the ref argument.
            return SelectionCheck.is_select_tradeable_symbol_row(this.host.Environment.CurrentSymbols, ref has_tradable, this.host);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // The try/finally makes sure base.Dispose() runs even if releasing the host
                // throws.
                try
                {
                    this.release_host();
                }
                finally
                {
                    base.Dispose();
                }
            }
        }

        public sealed override void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
