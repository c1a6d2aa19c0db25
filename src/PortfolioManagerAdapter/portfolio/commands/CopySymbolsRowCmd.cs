/*
 * Copies the selected symbol row to the clipboard and pastes clipboard content into a symbol list.
 * CopySymbolsRowCmd stores the current selection as a GridModel and is enabled only while
 * is_select_tradeable_symbol_row accepts the selection. PasteToSymbolListCmd accepts either grid
 * data whose width matches the strategy grids or a strategies buffer, and only while at least one
 * symbol list is current. Both clipboard checks also write m_enabled as a side effect, so
 * UpdateState saves the old value before it calls them.
 */
using System;
using PMAdapterInterface.environment;
using PortfolioCommon;
using PMAdapterInterface.portfolio;

namespace PortfolioManagerAdapter.portfolio.commands
{
    //---------------------------------------------------------------------------
    internal class CopySymbolsRowCmd : PortfolioManagerAdapter.portfolio.commands.BaseCommand
    {
        public CopySymbolsRowCmd(PortfolioManagerHost _host)
            : base(_host)
        {
            try
            {
                base.AddChangeCategory(ChangesCategory.Current);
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
                m_environment.EventsGenerators.GetGenerator(EventsID.Clipboard).GenerateAsync(null);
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

            bool has_tradable = false;
            // Only the return value decides here; has_tradable is filled in by the call but not
            // used.
            m_enabled = is_select_tradeable_symbol_row(ref has_tradable);

            return enabled != m_enabled;
        }
    }//end class



    //---------------------------------------------------------------------------
    internal partial class PasteToSymbolListCmd : PortfolioManagerAdapter.portfolio.commands.BaseCommand
    {
        public PasteToSymbolListCmd(PortfolioManagerHost _host)
            : base(_host)
        {
            try
            {
                base.AddChangeCategory(ChangesCategory.Current);
                base.AddChangeCategory(ChangesCategory.Data);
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
                // UpdateState runs on every read, so the result reflects the clipboard at that
                // moment.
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

            m_enabled = false;
            // Short-circuit evaluation: when the grid data matches, the strategies buffer is not
            // examined, and either source is enough.
            if (IsMyDataInClipBoard() || IsStrategyListInClipBoard())
            {
                // This overwrites the m_enabled values written by the two checks, so once a source
                // is found only the symbol-list count decides.
                m_enabled = host.Environment.CurrentSymbolList.Count >= 1;
            }

            return enabled != m_enabled;
        }


        private bool IsMyDataInClipBoard()
        {
            PortfolioCommon.grid.GridModel.eClipBoardFmt my_cb_format = PortfolioCommon.grid.GridModel.IsMeInClipboard();

            switch (my_cb_format)
            {
                case PortfolioCommon.grid.GridModel.eClipBoardFmt.AllGridData:
                case PortfolioCommon.grid.GridModel.eClipBoardFmt.MyData:
                    m_enabled = true;
                    break;
                default:
                    m_enabled = false;
                    break;
            }

            // Strategy 0's grid supplies the reference column count, and this lookup runs even
            // when the format check has failed.
            int cols_cnt = host.StrategyColl.Get(0).Grid.ColumnCount;

            if (m_enabled)
            {
                PortfolioCommon.grid.GridModel model_clipboard = PortfolioCommon.grid.GridModel.RestoreMeFromClipboard(my_cb_format);
                // The clipboard block needs at least one row and exactly the grid's column count;
                // for example, a 2x4 block fits a 4-column grid and a 2x3 block does not.
                if (model_clipboard.Symbols.GetLength(0) > 0 && model_clipboard.Symbols.GetLength(1) == cols_cnt)
                    m_enabled = true;
                else
                    m_enabled = false;
            }

            return m_enabled;
        }

        private System.Collections.Generic.List<PortfolioCommon.SelectedSymbol> GenerateSymbolList(int StrategyID)
        {
            // This check also rewrites m_enabled as a side effect.
            if (IsMyDataInClipBoard())
            {
                System.Collections.Generic.List<PortfolioCommon.SelectedSymbol> symbol_list = new System.Collections.Generic.List<PortfolioCommon.SelectedSymbol>();

                PortfolioCommon.grid.GridModel model_clipboard = PortfolioCommon.grid.GridModel.RestoreMeFromClipboard();

                PMAdapterInterface.portfolio.ISymbolsGrid grid = host.Strategies[StrategyID].Grid;

                // Clipboard row i is placed at grid row RowCount - 1 + i; with 3 grid rows, the
                // first pasted row goes to index 2.
                int row_move = grid.RowCount - 1;

                // Columns are walked by the target grid's width, so the clipboard block must be at
                // least that wide for the index read to succeed.
                for (int i = 0; i < model_clipboard.Symbols.GetLength(0); i++)
                    for (int j = 0; j < grid.ColumnCount; j++)
                        symbol_list.Add(new PortfolioCommon.SelectedSymbol(StrategyID, i + row_move, j, model_clipboard.Symbols[i, j]));

                return symbol_list;
            }
            else
                throw new InvalidOperationException("Invalid ClipBoard Format!");
        }

        private bool IsStrategyListInClipBoard()
        {
            return (m_enabled = PortfolioCommon.Strategies.StrategiesBuffer.IsMeInClipboard());
        }

    }//end class  
}//end namespace
