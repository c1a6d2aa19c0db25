using System;

namespace PortfolioManagerAdapter.portfolio
{
    partial class Strategy : HostStubs.IStrategyObjectServer
    {
        /// <summary>
        /// The grid has no native object of its own: the native strategy, which serves the grid
        /// through IPortfolioStrategy.Grid, stands for it.
        /// </summary>
        public unsafe NativeRef* get_RawGrid(NativeRef* result)
        {
            return get_RawStrategyObject(result);
        }

        /// <summary>
        /// The raw strategy object is the native strategy: it starts with the handle of this
        /// strategy, so the host's dialogs reach the strategy as its server.
        /// </summary>
        public unsafe NativeRef* get_RawStrategyObject(NativeRef* result)
        {
            *(details.PortfolioStrategyImpl**)result = strategy();
            return result;
        }

        /// <summary>
        /// A signal the host adds to the strategy object, such as one picked in the add-signals
        /// dialog, joins the end of the signal list.
        /// </summary>
        unsafe void HostStubs.IStrategyObjectServer.AddSignal(String _name)
        {
            NativeRef signal;
            m_signals.AddSignal(&signal, _name);
        }

        /// <summary>
        /// The strategy is its own properties object (Properties), so its raw properties are the
        /// native strategy too.
        /// </summary>
        public unsafe NativeRef* this[NativeRef* result]
        {
            get { return get_RawStrategyObject(result); }
        }
    }
}
