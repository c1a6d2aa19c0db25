/*
 * Strategy-level commands that open the strategy format dialog on a chosen page, paste clipboard
 * contents into the selected strategies, clone the selected strategies under unique names and open
 * a signal, plus a base class for context-driven dynamic commands. Most commands follow one
 * pattern: the constructor enables the command or registers change categories inside a try whose
 * finally disposes the object if setup threw. Do(object) and DoCmdID forward to Do. UpdateState
 * recomputes m_enabled from the current strategy selection and returns whether it changed.
 * BaseDynamicCommand holds the host until it is disposed and offers strategy-id extraction from a
 * context that either throws or returns -1.
 */
using System;
using System.Windows.Forms;

using ProductPathInfo;

using PMAdapterInterface;
using PMAdapterInterface.environment;
using PMAdapterInterface.portfolio;
using PMAdapterInterface.commands;

using PortfolioCommon;
using PortfolioCommon.grid;
using PortfolioCommon.Signals;
using PortfolioCommon.Strategies;
using PortfolioManagerAdapter.dialogs;

namespace PortfolioManagerAdapter.portfolio.commands
{
    internal abstract partial class ShowStrategyPropertiesBaseCmd : BaseCommand
    {
        /// <summary>
        /// Generator for ID_STRATEGY_CHANGE, fetched once at construction.
        /// </summary>
        private IEventGenerator m_strategy_change;

        public ShowStrategyPropertiesBaseCmd( PortfolioManagerHost _host )
            : base( _host )
        {
            bool result_obtained = false;
            try
            {
                m_enabled = true;
                IEventsGeneratorsFactory generators = host.Environment.EventsGenerators;
                m_strategy_change = generators.GetGenerator( EventsID.ID_STRATEGY_CHANGE );
                result_obtained = true;
            }
            finally
            {
                if( !result_obtained )
                    base.Dispose( true );
            }
        }
    }

    internal class ShowStrategyPropertiesCmd : ShowStrategyPropertiesBaseCmd
    {
        public ShowStrategyPropertiesCmd( PortfolioManagerHost _host )
            : base( _host )
        { }

        public override void Do( object _data )
        {
            Do();
        }

        public override void Do()
        {
            // Opens the dialog on the properties page; ShowStrategySignalsCmd differs only in
            // starting on the signals page.
            show_dialog( eFormatStrategyPages.EFSP_PROPERTIES );
        }

        public override void DoCmdID( int cmdID )
        {
            Do();
        }
    }

    internal class ShowStrategySignalsCmd : ShowStrategyPropertiesBaseCmd
    {
        public ShowStrategySignalsCmd( PortfolioManagerHost _host )
            : base( _host )
        { }

        public override void Do( object _data )
        {
            Do();
        }

        public override void Do()
        {
            show_dialog( eFormatStrategyPages.EFSP_SIGNALS );
        }

        public override void DoCmdID( int cmdID )
        {
            Do();
        }
    }

    internal partial class PasteToStrategyCmd : BaseCommand
    {
        public PasteToStrategyCmd( PortfolioManagerHost _host )
            : base( _host )
        {
            bool result_obtained = false;
            try
            {
                // Registers the strategy-set and strategy-data categories; a failure disposes the
                // half-built command in the finally block.
                AddChangeCategory( ChangesCategory.CC_STRATEGY_SET );
                AddChangeCategory( ChangesCategory.CC_STRATEGY_DATA );
                result_obtained = true;
            }
            finally
            {
                if( !result_obtained )
                    base.Dispose( true );
            }
        }

        #region override IBaseCommand Implementation (PortfolioCommon.BaseCommand) 

        public override bool Enabled
        {
            get
            {
                UpdateState();
                return base.Enabled;
            }
        }

        public override void Do(object _data)
        {
            Do();            
        }

        public override void Do()
        {
            // Enabled runs UpdateState again, so the clipboard is checked right before pasting; if
            // nothing pasteable is present the call throws instead of doing nothing.
            if( !Enabled )
                throw new InvalidOperationException( "Command not enabled!" );

            // Symbols and signals are pasted into each selected strategy in selection order; the
            // strategy list is pasted once afterwards, outside the loop.
            for( int i = 0; i < host.Environment.CurrentStrategies.Count; ++i )
            {
                int strategy_id = host.Environment.CurrentStrategies[ i ];

                PasteSymbolList( strategy_id );
                PasteSignalList( strategy_id );
            }

            PasteStrategyList();
        }

        public override void DoCmdID(int cmdID)
        {
            Do();
        }

        public override bool UpdateState()
        {
            bool last_state = m_enabled;

            // At least one strategy must be selected; with none, the clipboard is not examined.
            m_enabled = host.Environment.CurrentStrategies.Count >= 1;

            if( m_enabled )
                m_enabled = IsSymbolListInClipBoard() || IsSignalListInClipBoard() || IsStrategyListInClipBoard();

            // Returns true only when the enabled state flipped, for example from false to true
            // after a signal list has been copied.
            return last_state != m_enabled;
        }

        #endregion

        #region Private Members
        
        private void PasteSignalList( int to_strategy_id )
        {
            if( IsSignalListInClipBoard() )
            {
                Object signals = SignalListBuffer.RestoreRawDataFromClipBoard();

                // The raw object restored from the clipboard is assigned to the target strategy's
                // signal state through its SerializeState setter.
                host.StrategyColl.Get( to_strategy_id ).SignalsInner.SerializeState = signals;
            }
        }

        private void PasteStrategyList()
        {
            if( IsStrategyListInClipBoard() )
                m_host.Commands.GetCommand( CommandID.CmdPasteStrategies ).Do();
        }

        private bool IsSymbolListInClipBoard()
        {
            // Writes m_enabled as a side effect, like the other two clipboard checks.
            m_enabled = GridModel.IsMeInClipboard() == GridModel.eClipBoardFmt.ECBF_SymbolList;

            // The column count of the strategy returned by Get(0) is the reference: a symbol block
            // is accepted only if its second dimension matches, so a 3x4 block passes against a
            // 4-column grid and a 3x5 block does not.
            int cols_cnt = host.StrategyColl.Get( 0 ).Grid.ColumnCount;

            if( m_enabled )
                m_enabled = GridModel.RestoreMeFromClipboard().Symbols.GetLength( 1 ) == cols_cnt;

            return m_enabled;
        }

        private bool IsSignalListInClipBoard()
        {
            m_enabled = SignalListBuffer.IsMeInClipboard();
            return m_enabled;
        }

        private bool IsStrategyListInClipBoard()
        {
            m_enabled = StrategiesBuffer.IsMeInClipboard();
            return m_enabled;
        }

        private System.Collections.Generic.List< SelectedSymbol > GenerateSymbolList( int StrategyID )
        {
            if( IsSymbolListInClipBoard() )
            {
                GridModel model_clipboard = GridModel.RestoreMeFromClipboard();
                System.Collections.Generic.List< SelectedSymbol > symbol_list =
                    new System.Collections.Generic.List< SelectedSymbol >();

                // New rows start at the last existing row of the target grid: with RowCount 5,
                // row_move is 4, so clipboard row 0 lands on row 4.
                int row_move = host.Strategies[ StrategyID ].Grid.RowCount - 1;
            
                int ClipBoard_RowCount  = model_clipboard.Symbols.GetLength( 0 );

                // Each clipboard cell becomes one SelectedSymbol at (row + row_move, column), so a
                // 2x3 block yields six entries covering rows 4-5 and columns 0-2 in the example
                // above.
                for( int i = 0; i < ClipBoard_RowCount; ++i )
                    for( int j = 0; j < model_clipboard.Symbols.GetLength( 1 ); ++j )
                        symbol_list.Add( new SelectedSymbol( StrategyID, i + row_move, j, model_clipboard.Symbols[ i, j ] ) );

                return symbol_list;
            }

            // Reached only when the clipboard holds no matching symbol list.
            throw new InvalidOperationException( "Invalid ClipBoard Format!" );
        }

        #endregion
    }

    internal class CloneStrategyCmd : BaseCommand
    {
        public CloneStrategyCmd( PortfolioManagerHost _host )
                : base( _host )
        {
            bool result_obtained = false;
            try
            {
                AddChangeCategory( ChangesCategory.CC_STRATEGY_SET );
                AddChangeCategory( ChangesCategory.CC_CHANGES_IN_SET );
                result_obtained = true;
            }
            finally
            {
                if( !result_obtained )
                    base.Dispose( true );
            }
        }

        #region IBaseCommand Implementation

        public override bool UpdateState()
        {
            bool last = m_enabled;

            // Enabled whenever at least one strategy is selected.
            m_enabled = m_environment.CurrentStrategies.Count >= 1;

            return last != m_enabled;
        }

        public override void Do( object _data )
        {
            Do();
        }

        public override void Do()
        {
            // Same condition as UpdateState; with no selection nothing is cloned.
            if( m_environment.CurrentStrategies.Count < 1 )
                return;
            
            string name;
            
            for( int j = 0; j < m_environment.CurrentStrategies.Count; ++j )
            {
                int  strategy_id = m_environment.CurrentStrategies[ j ];

                // The source name is read before cloning and is the starting point for the clone's
                // name.
                name = host.StrategyColl.Get( strategy_id ).Name;

                IStrategy_inner clone = host.StrategyColl.CloneStrategy( strategy_id );

                // name_length limits the combined length of name and suffix in the loop below.
                int name_length = clone.NameLength;

                int suffix_number = 1;

                do
                {
                    string suffix = " " + Convert.ToString( suffix_number );

                    // Worked example: for name "Alpha" (5 characters), name_length 8 and suffix "
                    // 1" (2 characters), overrun is -3 and 2 + -3 is not positive, so nothing is
                    // cut and the clone becomes "Alpha 1". With an 8-character name the sum is 2,
                    // so the name is cut to 6 characters and the result is again 8 characters
                    // long.
                    int overrun = name.Length - name_length;

                    // name is trimmed in place, so every retry keeps cutting from the already
                    // shortened name.
                    if( ( suffix.Length + overrun ) > 0 )
                        name = name.Remove( name_length - suffix.Length );

                    clone.Name = name + suffix;

                    // Each retry uses the next number (" 2", " 3" and so on) until
                    // strategy_name_is_exist finds no match.
                    suffix_number++;
                }
                while( strategy_name_is_exist( clone.Name ) );
            }
        }

        public override void DoCmdID(int cmdID)
        {
            Do();
        }

        #endregion //IBaseCommand Members

        #region Member Functions

        private bool strategy_name_is_exist( string name )
        {
            // The loop stops before index Count - 1, so the last strategy in the collection is
            // never compared; names are matched by exact, case-sensitive string equality.
            int cnt = host.StrategyColl.Count - 1;

            for( int i = 0; i < cnt; ++i )
                if( name == host.StrategyColl.Get( i ).Name )
                    return true;

            return false;
        }

        #endregion //Member Functions
    } // CloneStrategyCmd

    internal partial class OpenSignalCmd : BaseCommand
    {
        public OpenSignalCmd( PortfolioManagerHost _host )
            : base( _host )
        {
            bool result_obtained = false;
            try
            {
                // Starts enabled, with no change categories registered.
                m_enabled = true;
                result_obtained = true;
            }
            finally
            {
                if( !result_obtained )
                    base.Dispose( true );
            }
        }

        #region IBaseCommand

        public override void Do( object _data )
        {
            Do();
        }

        public override void DoCmdID( int cmdID )
        {
            Do();
        }
        #endregion
    }

    internal abstract class BaseDynamicCommand : IDynamicCommand
    {
        private PortfolioManagerHost m_host;
        protected PortfolioManagerHost host
        {
            get 
            {
                // The field is read once into a local, so the null check and the returned value
                // use the same reference even if release_host clears the field in between.
                var safe_tmp = m_host;

                // Once Dispose has released the host, every access through this property throws
                // ObjectDisposedException.
                if( safe_tmp == null )
                    throw new ObjectDisposedException( "" );

                return safe_tmp;
            }
        }

        public BaseDynamicCommand( PortfolioManagerHost _host )
        {
            m_host = _host;
        }

        protected bool IsValid( PMAdapterInterface.environment.ICurrentContext _context
                              , DropDirection _destination )
        {
            // Valid only when both the drop direction computed for the context and the requested
            // destination are something other than NONE.
            return DropDirection.NONE != GetDropDirection( _context )
                && DropDirection.NONE != _destination;
        }

        /// <summary>
        /// Strict variant: the context must be ICurrentStrategies with exactly one selected id that
        /// is not negative, and it throws otherwise; for example, a selection of two strategies
        /// throws.
        /// </summary>
        protected static int extract_strategy_id( ICurrentContext _context )
        {
            ICurrentStrategies strategies = _context as ICurrentStrategies;
            if( null == strategies )
                throw new InvalidCastException( "invalid context data type" );

            if( ( strategies.Count != 1 ) )
                throw new Exception( "selection must be single!" );

            int strategy_id = strategies[ 0 ];

            if( strategy_id < 0 )
                throw new InvalidCastException( "invalid context data" );

            return strategy_id;
        }

        /// <summary>
        /// Lenient variant with the same checks, returning s_invalid_strategy_id (-1) instead of
        /// throwing.
        /// </summary>
        protected static int extract_strategy_id_unsafe( ICurrentContext _context )
        {
            ICurrentStrategies strategies = _context as ICurrentStrategies;
            if( null == strategies )
                return s_invalid_strategy_id;

            if( ( strategies.Count != 1 ) )
                return s_invalid_strategy_id;

            int strategy_id = strategies[ 0 ];

            return strategy_id >= 0 ? strategy_id : s_invalid_strategy_id;
        }

        /// <summary>
        /// Combines both variants: _safe true gives the throwing behaviour of extract_strategy_id,
        /// and _safe false gives the -1 results of extract_strategy_id_unsafe.
        /// </summary>
        protected static int extract_strategy_id_impl( ICurrentContext _context
                                                     , bool _safe )
        {
            ICurrentStrategies strategies = _context as ICurrentStrategies;
            if( null == strategies )
                if( _safe )
                    throw new InvalidCastException( "invalid context data type" );
                else 
                    return s_invalid_strategy_id;

            if( ( strategies.Count != 1 ) )
                if( _safe )
                    throw new Exception( "selection must be single!" );
                else 
                    return s_invalid_strategy_id;

            int strategy_id = strategies[ 0 ];

            if( strategy_id < 0 )
                if( _safe )
                    throw new InvalidCastException( "invalid context data" );
                else 
                    return s_invalid_strategy_id;

            return strategy_id;
        }

        #region IDispose Members

        protected virtual void Dispose( bool disposing )
        {
            // The host is released only when disposing is true; a call with false leaves m_host
            // set.
            if( disposing )
                release_host();
        }

        public void Dispose()
        {
            Dispose( true );
            System.GC.SuppressFinalize( this );
        }

        #endregion

        #region IDynamicCommand members

        public abstract void Do( ICurrentContext _context
               , DropDirection _destination );

        public abstract DropDirection GetDropDirection( ICurrentContext _context );

        #endregion

        #region private member
        private void release_host()
        {
            m_host = null;
        }
        #endregion

        /// <summary>
        /// Returned by the lenient extraction paths; valid ids are zero or greater.
        /// </summary>
        protected const int s_invalid_strategy_id = -1;
    }
} // namepsace PortfolioManagerAdapter.portfolio.commands
