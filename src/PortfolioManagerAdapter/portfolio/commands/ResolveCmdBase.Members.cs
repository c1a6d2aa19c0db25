using System;

namespace PortfolioManagerAdapter.portfolio.commands
{
    internal abstract partial class ResolveCmdBase
    {
        public override void Do()
        {
            throw new NotImplementedException();
        }

        public override bool UpdateState()
        {
            throw new NotImplementedException();
        }
    }

    internal partial class AutoTradeCmd
    {
        private bool user_confirmation()
        {
            throw new NotImplementedException();
        }
    }

    internal partial class OptimizeCmd
    {
        protected override unsafe bs* get_executer(bs* _executer)
        {
            throw new NotImplementedException();
        }

        protected override bool show_calc_progress()
        {
            throw new NotImplementedException();
        }

        public void DoModal()
        {
            throw new NotImplementedException();
        }
    }

    internal abstract partial class ShowReportBaseCmd
    {
        public override void Do()
        {
            throw new NotImplementedException();
        }
    }

    internal abstract partial class ShowOptimizationReportBaseCmd
    {
        public override void Do()
        {
            throw new NotImplementedException();
        }
    }
}
