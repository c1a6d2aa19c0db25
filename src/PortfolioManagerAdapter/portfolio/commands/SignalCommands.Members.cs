using System;
using System.Collections.Generic;
using PMAdapterInterface;
using PMAdapterInterface.commands;
using PMAdapterInterface.environment;
using PortfolioManagerAdapter.dialogs;

namespace PortfolioManagerAdapter.portfolio.commands
{
    internal partial class AddSignalsCmd
    {
        public override void Do()
        {
            throw new NotImplementedException();
        }
    }

    internal partial class SelectPMMSignalsCmd
    {
        public override void Do()
        {
            throw new NotImplementedException();
        }
    }

    internal partial class FormatSignalCmd
    {
        public override void Do()
        {
            throw new NotImplementedException();
        }
    }

    internal partial class FormatPMMSignalCmd
    {
        public override void Do()
        {
            throw new NotImplementedException();
        }
    }

    internal partial class RemovePMMSignalCmd
    {
        public override void Do()
        {
            throw new NotImplementedException();
        }
    }

    internal partial class RemoveSignalCmd
    {
        public override void Do()
        {
            throw new NotImplementedException();
        }
    }

    internal partial class OpenSignalCmd
    {
        public override void Do()
        {
            throw new NotImplementedException();
        }
    }

    internal abstract partial class ShowStrategyPropertiesBaseCmd
    {
        protected void show_dialog(eFormatStrategyPages _start_page)
        {
            throw new NotImplementedException();
        }
    }

    internal partial class DragNDropSignalCmd
    {
        public override void Do(ICurrentContext _context, DropDirection _destination)
        {
            throw new NotImplementedException();
        }

        private List<SignalIdOwned> extract_source_signals_col(ICurrentContext _context)
        {
            throw new NotImplementedException();
        }

        private SignalIdOwned cut_and_paste_signal(SignalIdOwned _from)
        {
            throw new NotImplementedException();
        }
    }

    internal partial class DragNDropSignalListCmd
    {
        public override DropDirection GetDropDirection(ICurrentContext _context)
        {
            throw new NotImplementedException();
        }

        private void drop_signal_list(int _destination_strategy_id)
        {
            throw new NotImplementedException();
        }
    }
}
