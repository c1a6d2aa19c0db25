using System.Runtime.CompilerServices;

namespace cli_auto_ptr
{
    partial class PortfolioStrategyImplPtr
    {
        [SpecialName]
        internal static unsafe PortfolioManagerAdapter.portfolio.details.PortfolioStrategyImpl* op_PointerDereference(PortfolioStrategyImplPtr p) => p._Myptr;

        /// <summary>
        /// The holder owns the native strategy, so disposing frees it through reset(null).
        /// </summary>
        protected virtual unsafe void Dispose(bool disposing)
        {
            if (disposing)
                reset(null);
        }
    }
}
