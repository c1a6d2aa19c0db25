using System.Runtime.CompilerServices;
using PortfolioManagerAdapter.portfolio.details;

namespace cli_auto_ptr
{
    partial class PortfolioManagerImplPtr
    {
        [SpecialName]
        internal static unsafe PortfolioManagerImpl* op_PointerDereference(PortfolioManagerImplPtr p) => p._Myptr;

        /// <summary>
        /// The holder owns the native portfolio, so disposing frees it through reset(null).
        /// </summary>
        protected virtual unsafe void Dispose(bool disposing)
        {
            if (disposing)
                reset(null);
        }
    }
}
