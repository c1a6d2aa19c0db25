/*
 * Copies and pastes symbol grid cells through the clipboard. The copy command turns the current
 * selection into a GridModel, stores it on the clipboard and raises the Clipboard event, and its
 * enabled flag tracks whether that model would be non-empty. The paste command reads the clipboard
 * format and content again on every read of Enabled, because the clipboard can change without any
 * grid change. Each UpdateState returns true only when the enabled flag flipped.
 */
using System;

namespace PortfolioManagerAdapter.portfolio.commands
{
    //---------------------------------------
    internal class CopyGridDataCmd : BaseCommand
    {
        public CopyGridDataCmd(PortfolioManagerHost _host)
            : base(_host)
        {
            try
            {
                base.AddChangeCategory(PMAdapterInterface.environment.ChangesCategory.Current);
            }
            catch
            {
                Dispose(true);
                throw;
            }
        }

        public override void Do(object _data)
        {
            Do();
        }

        public override void Do()
        {
            if (!Enabled)
                throw new System.InvalidOperationException("Command not enabled!");

            PortfolioCommon.grid.GridModel model_output = new PortfolioCommon.grid.GridModel(m_environment.CurrentSymbols, host);

            if (!model_output.Empty)
            {
                PortfolioCommon.grid.GridModel.SaveMeToClipboard(model_output);
                // Raised only when something was actually stored, so an empty selection leaves
                // both the clipboard and the listeners untouched.
                m_environment.EventsGenerators.GetGenerator(PMAdapterInterface.environment.EventsID.Clipboard).GenerateAsync(null);
            }
        }


        public override void DoCmdID(int cmdID, object _data)
        {
            throw new NotImplementedException();
        }

        public override void DoCmdID(int cmdID)
        {
            Do();
        }


        public override bool UpdateState()
        {
            bool enabled = m_enabled;

            // Builds the same model that Do would build, so the command is enabled exactly when Do
            // would copy something.
            m_enabled = !new PortfolioCommon.grid.GridModel(m_environment.CurrentSymbols, host).Empty;

            return enabled != m_enabled;
        }

    }//end class


    //---------------------------------------
    internal partial class PasteGridDataCmd : PortfolioManagerAdapter.portfolio.commands.BaseCommand
    {
        public PasteGridDataCmd(PortfolioManagerHost _host)
            : base(_host)
        {
            try
            {
                base.AddChangeCategory(PMAdapterInterface.environment.ChangesCategory.Current);
                base.AddChangeCategory(PMAdapterInterface.environment.ChangesCategory.Data);
            }
            catch
            {
                Dispose(true);
                throw;
            }
        }

        public override bool Enabled
        {
            get
            {
                // The state is recomputed on every read because the clipboard content can change
                // between reads.
                UpdateState();
                return m_enabled;
            }
        }

        public override void Do(object _data)
        {
            Do();
        }

        public override void DoCmdID(int cmdID, object _data)
        {
            throw new NotImplementedException();
        }

        public override void DoCmdID(int cmdID)
        {
            Do();
        }

        public override bool UpdateState()
        {
            bool enabled = m_enabled;

            PortfolioCommon.grid.GridModel.eClipBoardFmt my_cb_format = PortfolioCommon.grid.GridModel.IsMeInClipboard();

            // Relies on the enum order: every format above NoMyData, up to and including
            // TradableSymbols, counts as pasteable grid data.
            if (my_cb_format > PortfolioCommon.grid.GridModel.eClipBoardFmt.NoMyData &&
                    my_cb_format <= PortfolioCommon.grid.GridModel.eClipBoardFmt.TradableSymbols)
                m_enabled = true;
            else
                m_enabled = false;

            if (m_enabled)
            {
                // Single-cell clipboard content can be pasted with any selection; multi-cell
                // content also needs is_single_cell_selection to return true.
                if (!PortfolioCommon.grid.GridModel.RestoreMeFromClipboard(my_cb_format).IsSingle)
                    m_enabled = is_single_cell_selection();
            }

            return  enabled != m_enabled;
        }
    }//end class
}//end namespace
