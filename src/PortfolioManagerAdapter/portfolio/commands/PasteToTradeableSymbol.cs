/*
 * Clipboard commands for tradeable symbols, symbol lists and whole strategies. The copy commands
 * capture data, a symbol list as a GridModel or strategies as copies packed into an object array
 * through StrategiesBuffer, store it on the clipboard and raise the Clipboard event
 * asynchronously. PasteToTradeableSymbolCmd either hands a strategies buffer to the
 * ReplaceSymbolWithTradable command or writes one clipboard symbol into the selected row, and it
 * refreshes its state on every read of Enabled. PasteStrategyCmd adds every buffered strategy and
 * renames each one until its name is unique.
 */
using System;
using PMAdapterInterface.environment;
using PMAdapterInterface.commands;
using PMAdapterInterface.portfolio;
using PortfolioCommon;
using PortfolioCommon.grid;
using PortfolioManagerAdapter.portfolio.select_symbols;

namespace PortfolioManagerAdapter.portfolio.commands
{
    //---------------------------------------------------------------------------
    internal class PasteToTradeableSymbolCmd : PortfolioManagerAdapter.portfolio.commands.BaseCommand
    {
        public PasteToTradeableSymbolCmd(PortfolioManagerHost _host)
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
                // Clipboard content can change between reads, so the state is recomputed before it
                // is reported.
                UpdateState();
                return m_enabled;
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

            // Checked before grid data, so a strategies buffer takes priority; the call also
            // rewrites m_enabled, which stays that way until the next UpdateState.
            if (IsStrategyListInClipBoard())
            {
                m_host.Commands.GetCommand(CommandID.ReplaceSymbolWithTradable).Do();
            }
            else
            {
                GridModel model_clipboard = GridModel.RestoreMeFromClipboard();

                SelectedSymbolsWrap selection = new SelectedSymbolsWrap(host.Environment.CurrentSymbols, host);

                // The expected row width comes from strategy 0's grid.
                int cols_cnt = host.StrategyColl.Get(0).Grid.ColumnCount;

                System.Collections.Generic.List<SelectedSymbol> list = selection.SelectedSymbols;

                // The selection must hold exactly one entry per column, that is, a full row; with
                // 6 columns, 6 selected entries pass and 5 throw InvalidOperationException.
                if (list.Count == cols_cnt)
                {
                    SymbolPosition pos = new SymbolPosition(list[0]);

                    // The row of the first selected entry is kept, and the target column is
                    // recomputed by the insert dialog's helper.
                    pos.col = InsertInformationSymbolDlg.CalculateColNumber(pos, host);

                    list.Clear();
                    // The selection is replaced by a single entry that carries only the top-left
                    // clipboard symbol, and then Apply is called on the wrapper.
                    list.Add(new SelectedSymbol(pos.strategy_id, pos.row, pos.col, model_clipboard.Symbols[0, 0]));  

                    selection.SelectedSymbols = list;
                    selection.Apply();
                }
                else
                    throw new InvalidOperationException("Invalid Selection");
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

            m_enabled = false;
            // Either source enables the command; the helpers' own writes to m_enabled are
            // overwritten here.
            if (IsMyDataInClipBoard() || IsStrategyListInClipBoard())
                m_enabled = true;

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

            if (m_enabled)
            {
                // The assignment inside the condition records whether the clipboard holds exactly
                // one cell, so multi-cell data leaves the command disabled.
                if (m_enabled = PortfolioCommon.grid.GridModel.RestoreMeFromClipboard(my_cb_format).IsSingle)
                {
                    bool has_tradable = false;
                    // Both conditions must hold: is_select_tradeable_symbol_row must accept the
                    // selected row, and the call must report a tradeable symbol through
                    // has_tradable.
                    m_enabled = is_select_tradeable_symbol_row(ref has_tradable) ? has_tradable : false;
                }
            }
            return m_enabled;
        }  

        private bool IsStrategyListInClipBoard()
        {
            // Stores the result in m_enabled as well as returning it.
            return (m_enabled = PortfolioCommon.Strategies.StrategiesBuffer.IsMeInClipboard());
        }

    }//end class
    //---------------------------------------------------------------------------
    internal class CopySymbolListCmd : PortfolioManagerAdapter.portfolio.commands.BaseCommand
    {
        public CopySymbolListCmd(PortfolioManagerHost _host)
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

            // Uses the first id in CurrentSymbolList; UpdateState makes sure there is exactly one.
            PortfolioCommon.grid.GridModel model_output = new PortfolioCommon.grid.GridModel(host.Environment.CurrentSymbolList[0],
                                                                                             host);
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

            // Enabled only for exactly one selected symbol list whose grid has more than one row;
            // a single-row grid or two selected lists disable the command.
            m_enabled = host.Environment.CurrentSymbolList.Count == 1;

            if (m_enabled)
            {
                int id = host.Environment.CurrentSymbolList[0];

                m_enabled = host.Strategies[id].Grid.RowCount > 1;
            }

            return enabled != m_enabled;
        }
    }//end class

    //------------------------------------------------------------
    internal class CopyStrategyCmd : BaseCommand
	{
        public CopyStrategyCmd(PortfolioManagerHost _host)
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

            if (m_environment.CurrentStrategies.Count > 0)
            {
                System.Collections.Generic.List<object> strategy_copies = new System.Collections.Generic.List<object>();

                // Each selected strategy is copied through the collection by its id, and the array
                // keeps the selection order.
                for (int i = 0; i < m_environment.CurrentStrategies.Count; i++)
                {
                    int id = m_environment.CurrentStrategies[i];
                    strategy_copies.Add(host.StrategyColl.CopyStrategy(id));
                }

                // The whole array is stored as one clipboard item, which PasteStrategyCmd reads
                // back as object[].
                PortfolioCommon.Strategies.StrategiesBuffer.SaveRawDataToClipboard(strategy_copies.ToArray());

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

            m_enabled = (m_environment.CurrentStrategies.Count > 0);

            return  (enabled != m_enabled);
        }
	}//end class
    //--------------------------------------------------------
    internal class PasteStrategyCmd : BaseCommand
	{
		public PasteStrategyCmd(PortfolioManagerHost _host)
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

		public override void Do(object _data)
		{
			Do();
		}

		public override void Do()
		{
            if (!Enabled)
                throw new System.InvalidOperationException("Command not enabled!");

            // The cast requires the buffer to hold an object array, which is the form
            // CopyStrategyCmd stores.
            object[] array = (object[])PortfolioCommon.Strategies.StrategiesBuffer.RestoreRawDataFromClipBoard();

            IStrategy_inner strategy;
            string name;
            string suffix;
            int name_length;
            int overrun;

            for (int i = 0; i < array.Length; i++)
            {
                // Each buffered item is passed to PasteStrategy, which returns the strategy whose
                // name is then made unique.
                strategy = host.StrategyColl.PasteStrategy(array[i]);
                name = strategy.Name;

                name_length = strategy.NameLength;

                // Tries the suffixes " 1", " 2" and so on in turn; the loop ends only when
                // strategy_name_is_exist reports no clash.
                for (int j = 1; ; j++)
                {
                    suffix = " " + Convert.ToString(j);
                    // overrun is how far the current name runs past the original NameLength; the
                    // end of the name is cut back before each new suffix is added.
                    overrun = name.Length - name_length;
                    // The name is cut only when the base plus the suffix would exceed name_length.
                    // With NameLength 10, "Alpha" becomes "Alpha 1" untouched, and "ABCDEFGHIJ" is
                    // cut to "ABCDEFGH" and becomes "ABCDEFGH 1"; at j = 10 that base is cut again
                    // to "ABCDEFG 10".
                    if ((suffix.Length + overrun) > 0)
                    {
                        // name holds the base without a suffix between iterations, so each attempt
                        // starts from the trimmed base instead of stacking suffixes.
                        name = name.Remove(name_length - suffix.Length);
                    }

                    strategy.Name = name + suffix;

                    if (!strategy_name_is_exist(strategy.Name))
                        break;
                }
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

            // Enabled whenever the clipboard holds a strategies buffer, without any check of the
            // current selection.
            m_enabled = PortfolioCommon.Strategies.StrategiesBuffer.IsMeInClipboard();

            return enabled != m_enabled;
        }

        private bool strategy_name_is_exist(string name)
        {
            int cnt = host.StrategyColl.Count;
            // The loop stops before index cnt - 1, so the last strategy in the collection is not
            // compared.
            for (int i = 0; i < cnt - 1; i++)
            {
                if (name == host.StrategyColl.Get(i).Name)
                    return true;
            }

            return false;
        }
	}//end class
}// end namespace
