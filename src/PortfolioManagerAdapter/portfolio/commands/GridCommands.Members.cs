using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using PMAdapterInterface;
using PMAdapterInterface.commands;
using PMAdapterInterface.environment;
using PMAdapterInterface.portfolio;
using PortfolioCommon;
using PortfolioCommon.dialogs;
using PortfolioCommon.grid;

namespace PortfolioManagerAdapter.portfolio.commands
{
    internal partial class PasteGridDataCmd
    {
        /// <summary>
        /// The clipboard block goes to every selected cell as its top-left corner (UpdateState
        /// allows a block of several cells on a single cell only); columns past the grid are
        /// dropped, rows past the entry row added.
        /// </summary>
        public override void Do()
        {
            if (!Enabled)
                throw new System.InvalidOperationException("Command not enabled!");

            GridModel model_clipboard = GridModel.RestoreMeFromClipboard();
            SelectedSymbolsWrap selection = new SelectedSymbolsWrap(host.Environment.CurrentSymbols, host);
            List<SelectedSymbol> list = new List<SelectedSymbol>();
            foreach (SelectedSymbol cell in selection.SelectedSymbols)
            {
                int cols_cnt = host.Strategies[cell.StrategyID].Grid.ColumnCount;
                for (int i = 0; i < model_clipboard.Symbols.GetLength(0); i++)
                    for (int j = 0; j < model_clipboard.Symbols.GetLength(1) && cell.Col + j < cols_cnt; j++)
                        list.Add(new SelectedSymbol(cell.StrategyID, cell.Row + i, cell.Col + j, model_clipboard.Symbols[i, j]));
            }
            selection.SelectedSymbols = list;
            selection.Apply();
        }
    }

    internal partial class PasteToSymbolListCmd
    {
        /// <summary>
        /// Whole rows on the clipboard are appended to every selected symbol list; copied strategies
        /// go through the strategy paste.
        /// </summary>
        public override void Do()
        {
            if (!Enabled)
                throw new System.InvalidOperationException("Command not enabled!");

            if (IsMyDataInClipBoard())
            {
                for (int i = 0; i < host.Environment.CurrentSymbolList.Count; i++)
                {
                    SelectedSymbolsWrap selection = new SelectedSymbolsWrap(host.Environment.CurrentSymbols, host);
                    selection.SelectedSymbols = GenerateSymbolList(host.Environment.CurrentSymbolList[i]);
                    selection.Apply();
                }
            }
            else
                m_host.Commands.GetCommand(CommandID.pasteStrategies).Do();
        }
    }

    internal partial class ImportInstrumentListCmd
    {
        /// <summary>
        /// Reads "name," lines into new rows at the entry row of the first selected cell's grid.
        /// The whole file is checked first, so a bad file adds nothing.
        /// </summary>
        public override void Do()
        {
            if (!Enabled)
            {
                throw new System.InvalidOperationException("Command not enabled!");
            }

            OpenEx dlg = new OpenEx();
            dlg.Filter = FilterList;

            if (DialogResult.OK == dlg.ShowDialog())
            {
                string[] lines = File.ReadAllLines(dlg.FileName);
                foreach (string line in lines)
                {
                    if (!verify_symbol_name(line))
                    {
                        show_error_format_message();
                        return;
                    }
                }
                int row = host.StrategyColl.Get(host.Environment.CurrentSymbols[0].ID).GridInner.RowCount - 1;
                foreach (string line in lines)
                {
                    add_symbol(extract_symbol_name(line), row++);
                }
            }
        }
    }

    internal partial class DragNDropTradeableSymbolCmd
    {
        private partial class STradeableSymbolPos
        {
            /// <summary>
            /// The row of the single cell in the context. A row in use takes a drop above (left) or
            /// below (over, right) it, the entry row only above it; anything else takes none.
            /// </summary>
            public STradeableSymbolPos(PortfolioManagerHost _host, ICurrentContext _context)
            {
                m_strategy_id = s_invalid_strategy_id;
                m_drop_direction = DropDirection.none;
                ICurrentSymbols symbols = _context as ICurrentSymbols;
                if (null != symbols && 1 == symbols.Count)
                {
                    m_strategy_id = symbols[0].ID;
                    m_row_number = symbols[0].Range.From.Row;
                    ISymbolsGrid grd = _host.StrategyColl.Get(m_strategy_id).Grid;
                    m_last_col_number = grd.ColumnCount - 1;
                    if (0 <= m_row_number && m_row_number < grd.RowCount - 1)
                    {
                        m_drop_direction = DropDirection.left | DropDirection.over | DropDirection.right;
                    }
                    else if (grd.RowCount - 1 == m_row_number)
                    {
                        m_drop_direction = DropDirection.left;
                    }
                }
            }
        }
    }

    internal partial class DragNDropInformationSymbolCmd
    {
        /// <summary>
        /// Only informational cells of a row with a tradeable symbol take a drop. An empty cell takes
        /// it over, in the row's first empty column; a filled one beside it, onto an empty
        /// neighbour, so no symbol is overwritten and the dragged cell never lands on itself.
        /// </summary>
        private SCellPos calc_insert_pos(GridRangeOwned _range)
        {
            SCellPos pos = new SCellPos(_range);
            ISymbolsGrid grd = host.StrategyColl.Get(pos.strategy_id).Grid;
            if (pos.col < 1 || pos.row < 0 || pos.row >= grd.RowCount - 1 || grd.Symbols[pos.row, 0].Empty)
            {
                return pos;
            }

            if (grd.Symbols[pos.row, pos.col].Empty)
            {
                pos.col = FindFirstEmptyCol(pos);
                pos.direction = DropDirection.over;
            }
            else
            {
                if (pos.col > 1 && grd.Symbols[pos.row, pos.col - 1].Empty)
                {
                    pos.direction |= DropDirection.left;
                }
                if (pos.col < grd.ColumnCount - 1 && grd.Symbols[pos.row, pos.col + 1].Empty)
                {
                    pos.direction |= DropDirection.right;
                }
            }
            return pos;
        }
    }
}
