using System;
using PMAdapterInterface;
using PMAdapterInterface.portfolio;
using PMAdapterInterface.environment;

namespace PortfolioManagerAdapter.portfolio.commands
{
	//-----------------------------------------------------------------------
	internal class MoveInformationSymbolUpCmd : MoveInformationalSymbolBaseCmd
	{
		public MoveInformationSymbolUpCmd(PortfolioManagerHost _host)
			: base(_host)
		{}

		/// <summary>
		/// Returns a negative column shift: the distance to the nearest non-empty cell to the left.
		/// If none is found down to column 2, the shift goes to column 1.
		/// </summary>
		protected override int offset()
		{
			int i;
			int offset = -1;

			GridRangeOwned range = host.Environment.CurrentSymbols[0];//actual range will be checked through accelerators

			// Columns 0 and 1 are never scanned, so the symbol can move no further left than
			// column 1.
			for (i = range.Range.From.Column - 1; i > 1; --i)
			{
				if (!host.StrategyColl.Get(range.ID).GridInner.Symbols[range.Range.From.Row, i].Empty)
					break;

				offset--;
			}

			// Example: starting at column 5 with columns 4 to 2 empty, i ends at 1 and the offset
			// becomes -4, landing in column 1.
			if (i < 2)
				offset = -(range.Range.From.Column - 1);

			return offset;
		}

		protected override bool check_selection()
		{//called after symbols is selected so we don't need to do anything complicated
			GridRangeOwned range = host.Environment.CurrentSymbols[0];

			// A move up is allowed only if some cell from column 1 up to just left of the symbol
			// is occupied.
			for (int i = 1; i < range.Range.From.Column; ++i)
			{
                if (!host.StrategyColl.Get(range.ID).GridInner.Symbols[range.Range.From.Row, i].Empty)
					return true;
			}

			return false;
		}
	}//end class
}//namespace end
