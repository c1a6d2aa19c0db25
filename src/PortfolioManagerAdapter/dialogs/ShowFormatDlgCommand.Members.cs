using System;

namespace PortfolioManagerAdapter.dialogs
{
    internal partial struct FormatStrategyDlgShower
    {
        public void DoModal()
        {
            throw new NotImplementedException();
        }
    }

    internal partial struct AddSignalDlgShower
    {
        public void DoModal()
        {
            throw new NotImplementedException();
        }
    }

    internal partial struct SelectPMMSignalShower
    {
        public void DoModal()
        {
            throw new NotImplementedException();
        }
    }

    internal partial struct FormatSignalDlgShower
    {
        public void DoModal()
        {
            throw new NotImplementedException();
        }
    }
}
