/*
 * Declares the exceptions a symbol parser raises and the abstract base every parser derives from.
 * The three sealed exceptions all derive from SymbolParseException, so a caller can catch that one
 * type to handle an unreadable name, resolution or chart type alike. CBaseParser keeps the host
 * passed to its constructor and gives subclasses access to it only through Host, which throws
 * ObjectDisposedException once m_host is null.
 */
using PMAdapterInterface.portfolio;
using PortfolioManagerAdapter.portfolio;

namespace PortfolioManagerAdapter
{
    //---------------------------------------------------------------------------
    [global::System.Serializable]
    public class SymbolParseException : global::System.Exception
    {
        public SymbolParseException()
            : base()
        {
        }
    }

    [global::System.Serializable]
    public sealed class UnparsedSymbolNameException : PortfolioManagerAdapter.SymbolParseException
    {
        public UnparsedSymbolNameException()
            : base()
        {
        }
    }

    [global::System.Serializable]
    public sealed class UnparsedResolutionException : PortfolioManagerAdapter.SymbolParseException
    {
        public UnparsedResolutionException()
            : base()
        {
        }
    }

    [global::System.Serializable]
    public sealed class UnparsedChartTypeException : PortfolioManagerAdapter.SymbolParseException
    {
        public UnparsedChartTypeException()
            : base()
        {
        }
    }

    //-----------------------------------------------------
    internal abstract class CBaseParser
    {
        protected PortfolioManagerHost m_host = null;
        public abstract void Parse(string _string, ref Instrument _symbol);

        /// <summary>
        /// Fills the symbol from the host's symbol dictionary; false when the name is unknown.
        /// </summary>
        protected bool QueryUniversalParser(string _string, ref Instrument _symbol)
        {
            // The _string argument is not read here; the lookup depends only on what the caller
            // has already put into _symbol.
            return Host.FindSymbol(ref _symbol);
        }

        protected CBaseParser(PortfolioManagerHost host)
        {
            this.m_host = host;
        }

        protected PortfolioManagerHost Host
        {
            get
            {
                PortfolioManagerHost host = this.m_host;
                // A null host means the parser can no longer be used, so access fails at once
                // instead of with a later null dereference.
                if (host == null)
                {
                    throw new global::System.ObjectDisposedException("");
                }
                return host;
            }
        }
    }//end class

}
