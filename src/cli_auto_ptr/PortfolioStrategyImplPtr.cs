/*
 * Owning wrapper for one native PortfolioStrategyImpl pointer, starting out null.
 */
using System;
using ClrContext;
using PortfolioManagerAdapter;

namespace cli_auto_ptr
{
    partial class PortfolioStrategyImplPtr : IDisposable
    {
        private unsafe PortfolioManagerAdapter.portfolio.details.PortfolioStrategyImpl* _Myptr;

        /// <summary>
        /// Passing the pointer already held does nothing, so it is not freed while still kept.
        /// Otherwise the old object goes through delete_portfolio_strategy_impl and then delete.
        /// </summary>
        public unsafe void reset( PortfolioManagerAdapter.portfolio.details.PortfolioStrategyImpl * _Ptr)
        { 
           
            PortfolioManagerAdapter.portfolio.details.PortfolioStrategyImpl* _Old = this._Myptr;
            if (_Ptr != _Old)
            {
                if (_Old != null)
                {
                    Module1.delete_portfolio_strategy_impl(_Old);
                    Module1.delete(_Old);
                }
            }         
            _Myptr = _Ptr;
        }
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public unsafe PortfolioStrategyImplPtr()
        {
            _Myptr = null;
        }
    }
}
