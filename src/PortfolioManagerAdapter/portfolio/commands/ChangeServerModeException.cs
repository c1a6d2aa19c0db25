/*
 * Thrown when the server mode cannot be changed.
 */
using System;

namespace PortfolioManagerAdapter.portfolio.commands
{
	[Serializable]
	internal class ChangeServerModeException : System.ApplicationException
	{
		public ChangeServerModeException() : base("Can't change server mode")
		{
		}
	}
}
