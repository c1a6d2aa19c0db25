/*
 * Owning wrapper for one native PortfolioManagerImpl pointer. Whenever it lets go of a pointer, it
 * calls delete_portfolio_impl and then delete on it, unless release hands ownership to the caller.
 */
using System;
using System.Windows.Forms;
using PortfolioManagerAdapter.helpers.NativeWrappers;
using PortfolioManagerAdapter;
using PortfolioManagerAdapter.portfolio.details;

namespace cli_auto_ptr
{
    partial class PortfolioManagerImplPtr : IDisposable
    {
        private unsafe PortfolioManagerImpl* _Myptr;

        public unsafe PortfolioManagerImplPtr(PortfolioManagerImpl* _Ptr)
        {
            _Myptr = _Ptr;
        }

        public unsafe PortfolioManagerImplPtr()
        {
            _Myptr = null;
        }


        /// <summary>
        /// Takes ownership from _Right, leaving it null, and deletes the old object only if it
        /// differs. Assigning a wrapper to itself is harmless: _Right's pointer is nulled, so _Old
        /// reads null, nothing is deleted, and the saved pointer is stored back.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public unsafe PortfolioManagerImplPtr op_Assign(PortfolioManagerImplPtr _Right)
        {
            PortfolioManagerImpl* right_ptr = _Right._Myptr;
            _Right._Myptr = null;
            PortfolioManagerImpl* _Old = this._Myptr;
            if (right_ptr != _Old)
            {
                if (_Old != null)
                {
                    Module1.delete_portfolio_impl(_Old);
                    Module1.delete(_Old);
                }
            }
            this._Myptr = right_ptr;

            return this;
        }

        /// <summary>
        /// The caller becomes responsible for the returned pointer, and the wrapper then holds
        /// null.
        /// </summary>
        public unsafe PortfolioManagerImpl* release()
        {
            PortfolioManagerImpl* _Tmp = this._Myptr;
            this._Myptr = null;

            return _Tmp;
        }

        /// <summary>
        /// Same rule as PortfolioStrategyImplPtr.reset: the old object is deleted only when it differs from the new one.
        /// </summary>
        public unsafe void reset(PortfolioManagerImpl* _Ptr)
        { 
            PortfolioManagerImpl* _Old = this._Myptr;
            if (_Ptr != _Old)
            {
                if (_Old != null)
                {
                    Module1.delete_portfolio_impl(_Old);
                    Module1.delete(_Old);
                }                
            }
            this._Myptr = _Ptr;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
