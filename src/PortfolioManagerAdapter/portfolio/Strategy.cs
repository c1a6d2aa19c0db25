/*
 * Strategy binds one native strategy implementation to a symbols grid and a signals collection. It
 * raises grid and rename events through the environment's event generators and snapshots itself as
 * a SerializeHelper holding a name and two byte arrays. StrategiesColl keeps the strategies in a
 * list and builds them either from a collection snapshot or as a single default strategy. It
 * raises a list-change event when a strategy is added or pasted. Copy, paste and clone all go
 * through Strategy.SerializeHelper: copy takes a snapshot and paste builds a new strategy from it.
 * Both classes dispose their owned objects first and then the base client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.Text;
using PMAdapterInterface;
using PMAdapterInterface.environment;
using cli_auto_ptr;

namespace PortfolioManagerAdapter.portfolio
{
    partial class Strategy : PortfolioManagerClient, IStrategy_inner, PMAdapterInterface.portfolio.IStrategyProperties
    {
        [Serializable()]
        public partial class SerializeHelper : System.Runtime.Serialization.ISerializable
        {
           /// <summary>
           /// Reads the four named entries written by GetObjectData. The version value is read but
           /// not compared, and a missing entry makes SerializationInfo throw.
           /// </summary>
           protected SerializeHelper(System.Runtime.Serialization.SerializationInfo info,
                System.Runtime.Serialization.StreamingContext context)
            {
                info.GetUInt32("Version");

                GridObject = (Byte[])info.GetValue("Grid", typeof(Byte[]));
                StrategyObject = (Byte[])info.GetValue("Strategy", typeof(Byte[]));
                Name = info.GetString("Name");
            }

            /// <summary>
            /// Entries are stored by name, so the write order here need not match the read order in
            /// the deserialization constructor.
            /// </summary>
            public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
                info.AddValue("Version", ThisClassVersion);
                info.AddValue("Name", this.Name);
                info.AddValue("Grid", GridObject);
                info.AddValue("Strategy", StrategyObject);
            }

            private static UInt32 ThisClassVersion = 1;

            readonly String Name;
            readonly Byte[] GridObject;
            readonly Byte[] StrategyObject;
        }

        /// <summary>
        /// Generators are dropped first so this object raises no further events. Then signals and
        /// grid are disposed, and reset(null) deletes the native strategy.
        /// </summary>
        private unsafe void destroy_owned()
        {
            m_grid_change = null;
            m_name_change = null;

            if (m_signals != null)
                m_signals.Dispose();
            if (m_grid != null)
                m_grid.Dispose();

            m_impl.reset(null);
        }

        public Boolean IsEditMode()
        {
            return PMAdapterInterface.environment.Mode.Edit == host.Environment.CurrentMode;
        }

        public virtual PMAdapterInterface.portfolio.ISymbolsGrid Grid
        {
            get { return m_grid; }
        }

        public virtual PMAdapterInterface.portfolio.ISignalsCollection Signals
        {
            get { return SignalsInner; }
        }

        public virtual Int32 NameLength
        { 
            get { return 32; } 
        }

        public virtual PMAdapterInterface.portfolio.IStrategyProperties Properties
        {
            // Strategy implements IStrategyProperties itself, so the properties view is this
            // object.
            get { return this; }
        }
        
        public virtual ISymbolsGrid_inner GridInner
        {
            get { return m_grid; }
        }

        public virtual ISignalsCollection_inner SignalsInner
        {
            get { return m_signals; }
        }

        public virtual Object SerializeState
        {
            get
            {
                // Each read builds a new snapshot.
                return new SerializeHelper(this);
            }
        }

        public void on_grid_change(PMAdapterInterface.GridRange _range, PMAdapterInterface.ChangeType _change_type)
        {
            // The strategy's Index goes with the range so listeners can tell which strategy's grid
            // changed; the event is raised asynchronously.
            PMAdapterInterface.GridRangeOwnedChanging info = new PMAdapterInterface.GridRangeOwnedChanging(this.Index, _range, _change_type);
            m_grid_change.GenerateAsync(info);
        }

        public void on_strategy_change(Boolean _force)
        {
            // While locked, change notifications do not reach the signals; otherwise _force is
            // passed through.
            if (!m_is_locked)
            {
                m_signals.UpdateSignals( _force);
            }
        }

        public virtual Boolean Active
        {
            // True only when SignalsIsReady holds and SymbolsIsEmpty is false.
            get { return SignalsIsReady && !SymbolsIsEmpty;  }
        }

        private unsafe details.PortfolioStrategyImpl* strategy()
        {
            // Raw pointer from m_impl, valid until destroy_owned resets it.
            return cli_auto_ptr.PortfolioStrategyImplPtr.op_PointerDereference(m_impl);
        }

        private static Boolean is_signal_on( ITS_PortfolioStrategy.ESignalState _state )
        {
            return ITS_PortfolioStrategy.ESignalState.ssOn == _state;
        }

        private void _bind_generators()
        {
            IEventsGeneratorsFactory factory = host.Environment.EventsGenerators;
            m_grid_change = factory.GetGenerator(EventsID.eStrategyChange);
            m_name_change = factory.GetGenerator(EventsID.eStrategiesTextChange);
        }

        private void name_changed_notify()
        {
             StrategyChangeInfo info = new StrategyChangeInfo(this.Index, ChangeType.ctRename);
             m_name_change.GenerateAsync(info);
        }

        /// <summary>
        /// In the disposing path the nested finally blocks make the base Dispose and the pointer
        /// wrapper's Dispose run even if destroy_owned throws. The finalizer path only calls the
        /// base with false and leaves the native pointer alone.
        /// </summary>
        protected override void Dispose( Boolean _disposing)
        {
            if (_disposing)
            {
                try
                {
                    this.destroy_owned();
                }
                finally
                {
                    try
                    {
                        base.Dispose(true);
                    }
                    finally
                    {
                        this.m_impl.Dispose();
                    }
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        private readonly PortfolioStrategyImplPtr m_impl;
        private SymbolsGrid m_grid;
        private SignalsCollection m_signals;
        private Boolean m_is_locked;
        private IEventGenerator m_grid_change;
        private IEventGenerator m_name_change; 
    }

    partial class StrategiesColl : PortfolioManagerClient, IStrategiesColl_inner
    {
        [Serializable()]
        public class SerializeHelper
        {
            public SerializeHelper( List<Strategy.SerializeHelper> _src )
            {
                StrategiesList = _src;
            }

            /// <summary>
            /// Clears the target collection, then adds one strategy per stored snapshot in list
            /// order.
            /// </summary>
            public void retrieve_data( StrategiesColl _dst )
            {
                _dst.remove_all();

                foreach (Strategy.SerializeHelper serialize_helper in this.StrategiesList)
                {
                    _dst.add_strategy( serialize_helper );
                }
            }

            readonly List<Strategy.SerializeHelper> StrategiesList;
        }

        /// <summary>
        /// A null snapshot gives one default strategy. If anything in the try block throws, success
        /// stays false and the base client is disposed before the exception leaves the constructor.
        /// </summary>
        public StrategiesColl(PortfolioManagerHostEx _host, SerializeHelper _info) : base(_host)
        {
            m_strategies = new List<Strategy>();

            Boolean success = false;

            try
            {
                IEventsGeneratorsFactory factory = host.Environment.EventsGenerators;
                // Same generator that _bind_generators fetches.
                m_strategy_change = factory.GetGenerator(EventsID.eStrategyListChange);

                if (null != _info)
                {
                    _info.retrieve_data(this);
                    success = true;
                }
                else
                {
                    this.remove_all();

                    this._add_strategy_impl(null);
                    success = true;
                }
            }
            finally
            {
                if (!success)
                {
                    base.Dispose(true);
                }
            }
        }

        protected override void  Dispose( Boolean _disposing)
        {
            if (_disposing)
            {
                try
                {
                    this.destroy_owned();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    
        private void destroy_owned()
        {
            m_strategy_change = null;

            this.remove_all();
        }

        public Strategy add_strategy(Strategy.SerializeHelper _serialize_info)
        {
            return this._add_strategy_impl(_serialize_info);
        }
        
        public Strategy add_strategy()
        {
            return this._add_strategy_impl(null);
        }
        
        /// <summary>
        /// Null entries are skipped; the list is cleared only after every strategy has been
        /// disposed.
        /// </summary>
        public void remove_all()
        {
            foreach (Strategy strategy in m_strategies)
            {
                if (null != strategy)
                {
                    strategy.Dispose();
                }
            }

            m_strategies.Clear();
        }
        
        /// <summary>
        /// Out-of-range indexes throw ArgumentOutOfRangeException from the list indexer.
        /// </summary>
        public Strategy strategy_at(int _idx)
        {
            return m_strategies[_idx];
        }

        /// <summary>
        /// One snapshot per strategy, in the list's order, so retrieve_data rebuilds them in the
        /// same order.
        /// </summary>
        public SerializeHelper serialize_info()
        {
            List<Strategy.SerializeHelper> helpers = new List<Strategy.SerializeHelper>();

            foreach (Strategy strategy in m_strategies)
            {
              helpers.Add( new Strategy.SerializeHelper(strategy) );
            }
                                
            return new SerializeHelper(helpers);
        }

        private void _bind_generators()
        {
            IEventsGeneratorsFactory factory = host.Environment.EventsGenerators;
            m_strategy_change = factory.GetGenerator(EventsID.eStrategyListChange);                  
        }

        /// <summary>
        /// Same result as constructing with a null snapshot: one default strategy.
        /// </summary>
        private void _set_default_state()
        {
            this.remove_all();
            this._add_strategy_impl(null);
        }

        /// <summary>
        /// Sets each strategy's Index to its list position. For example, once the second of three
        /// is removed, the former third gets Index 1.
        /// </summary>
        private void _reinit_indexes()
        {
            for (int i = 0; i < m_strategies.Count; ++i)
            {
                m_strategies[i].Index = i;
            }        
        }

        public virtual Int32 Count
        {
            get { return m_strategies.Count; }
        }

        public virtual PMAdapterInterface.portfolio.IPortfolioStrategy this[Int32 _index]
        {
            get { return m_strategies[_index]; }
        }

        /// <summary>
        /// Raises the list-change event with ctAdded and the new strategy's index; the internal
        /// add_strategy overloads raise no event.
        /// </summary>
        public virtual IStrategy_inner AddStrategy()
        {
            IStrategy_inner strategy = this._add_strategy_impl(null);
            m_strategy_change.GenerateAsync(new StrategyChangeInfo(strategy.Index, ChangeType.ctAdded));
            return strategy;
        }
        
        /// <summary>
        /// A null or whitespace name leaves the default name. The name is set after the added event
        /// has been queued.
        /// </summary>
        public virtual PMAdapterInterface.portfolio.IPortfolioStrategy AddStrategy(String name)
        {
            IStrategy_inner strategy = this.AddStrategy();
            if (!String.IsNullOrWhiteSpace(name) )
            {
                strategy.Name = name;
            }
            return strategy;
        }
        
        public virtual IStrategy_inner Get(Int32 _index)
        {
            return this.strategy_at(_index);
        }

        /// <summary>
        /// Clones by snapshotting the source and pasting the snapshot, so the copy is appended and
        /// the added event comes from PasteStrategy.
        /// </summary>
        public virtual IStrategy_inner CloneStrategy(Int32 _index_from)
        {
            return this.PasteStrategy(this.CopyStrategy(_index_from));
        }
        
        public virtual Object CopyStrategy(Int32 _index_from)
        {
            return new Strategy.SerializeHelper(m_strategies[_index_from]);
        }
        
        /// <summary>
        /// Only an object whose exact type is Strategy.SerializeHelper is pasted. Any other object
        /// returns null with no event, and a null argument throws NullReferenceException at
        /// GetType.
        /// </summary>
        public virtual IStrategy_inner PasteStrategy(Object strategy)
        {
            if( strategy.GetType() == typeof(Strategy.SerializeHelper) )
            { 
                Strategy pasted = _add_strategy_impl((Strategy.SerializeHelper)strategy);
                m_strategy_change.GenerateAsync(new StrategyChangeInfo(pasted.Index, ChangeType.ctAdded));
                return pasted;
            }
            return null;
        }

        public virtual void DeleteStrategy(Int32 [] _idxs)
        {
            this.remove_strategy(_idxs);
        }

        public virtual Object SerializeState
        {
            get { return this.serialize_info(); }
        }
        
        private List<Strategy> m_strategies;
        private IEventGenerator m_strategy_change;
    }
}
