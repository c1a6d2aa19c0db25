using System;

namespace PortfolioManagerAdapter.portfolio
{
    partial class Strategy
    {
        public unsafe NativeRef* get_RawGrid(NativeRef* result)
        {
            throw new NotImplementedException();
        }

        public unsafe NativeRef* get_RawStrategyObject(NativeRef* result)
        {
            throw new NotImplementedException();
        }

        public unsafe NativeRef* this[NativeRef* result]
        {
            get { throw new NotImplementedException(); }
        }
    }
}
