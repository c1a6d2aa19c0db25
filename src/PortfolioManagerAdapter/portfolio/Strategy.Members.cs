using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using PMAdapterInterface;
using PMAdapterInterface.environment;
using cli_auto_ptr;

namespace PortfolioManagerAdapter.portfolio
{
    partial class Strategy
    {
        public partial class SerializeHelper
        {
            /// <summary>
            /// Snapshot of a strategy: its name, its grid cells and its signals with the enabled flag.
            /// </summary>
            public SerializeHelper(Strategy _strategy)
            {
                Name = _strategy.m_name;
                GridObject = PortfolioManager.to_bytes(_strategy.m_grid.SerializeState);
                StrategyObject = PortfolioManager.to_bytes(new Object[] { _strategy.m_enabled, _strategy.m_signals.SerializeState });
            }

            internal void retrieve_data(Strategy _dst)
            {
                _dst.m_name = Name;
                _dst.m_grid.SerializeState = PortfolioManager.from_bytes(GridObject);
                Object[] state = (Object[])PortfolioManager.from_bytes(StrategyObject);
                _dst.m_enabled = (Boolean)state[0];
                _dst.m_signals.SerializeState = state[1];
            }
        }

        private String m_name;
        private Int32 m_index;
        private Boolean m_enabled = true;

        /// <summary>
        /// The native strategy starts with the handle back to this object; without saved state the
        /// strategy gets the default name.
        /// </summary>
        public unsafe Strategy(PortfolioManagerHostEx _host, SerializeHelper _info)
            : base(_host)
        {
            details.PortfolioStrategyImpl* impl = (details.PortfolioStrategyImpl*)Marshal.AllocHGlobal(sizeof(details.PortfolioStrategyImpl));
            Module1.AllocStrategyHandle(&impl->m_strategy, this);
            m_impl = new PortfolioStrategyImplPtr();
            m_impl.reset(impl);

            m_name = "Strategy";
            m_grid = new SymbolsGrid(this);
            m_signals = new SignalsCollection();
            _bind_generators();
            if (null != _info)
            {
                m_is_locked = true;
                _info.retrieve_data(this);
                m_is_locked = false;
            }
        }

        public virtual String Name
        {
            get { return m_name; }
            set
            {
                m_name = (null != value && value.Length > NameLength) ? value.Substring(0, NameLength) : value;
                name_changed_notify();
            }
        }

        public virtual Int32 Index
        {
            get { return m_index; }
            set { m_index = value; }
        }

        public virtual Boolean Enabled
        {
            get { return m_enabled; }
        }

        /// <summary>
        /// Ready when the strategy has signals and every one of them is on.
        /// </summary>
        public virtual Boolean SignalsIsReady
        {
            get
            {
                if (0 == m_signals.Count)
                {
                    return false;
                }
                for (int i = 0; i < m_signals.Count; ++i)
                {
                    if (!is_signal_on(((Signal)m_signals.Get(i)).State))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// True when no row of the grid holds a tradeable symbol in column 0.
        /// </summary>
        public virtual Boolean SymbolsIsEmpty
        {
            get
            {
                for (int row = 0; row < m_grid.RowCount - 1; ++row)
                {
                    if (!m_grid.Symbols[row, 0].Empty)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
    }

    partial class StrategiesColl
    {
        /// <summary>
        /// Appends a strategy, default or restored, and renumbers; the callers raise the event.
        /// </summary>
        private Strategy _add_strategy_impl(Strategy.SerializeHelper _info)
        {
            Strategy strategy = new Strategy(host, _info);
            m_strategies.Add(strategy);
            _reinit_indexes();
            return strategy;
        }

        /// <summary>
        /// Removes the strategies at the given indexes, the highest first so the others keep their
        /// places; one ctRemoved event per removed index, in that order.
        /// </summary>
        private void remove_strategy(Int32[] _idxs)
        {
            Int32[] idxs = (Int32[])_idxs.Clone();
            Array.Sort(idxs);
            for (int i = idxs.Length - 1; i >= 0; --i)
            {
                m_strategies[idxs[i]].Dispose();
                m_strategies.RemoveAt(idxs[i]);
            }
            _reinit_indexes();
            for (int i = idxs.Length - 1; i >= 0; --i)
            {
                m_strategy_change.GenerateAsync(new StrategyChangeInfo(idxs[i], ChangeType.ctRemoved));
            }
        }

        /// <summary>
        /// The ctMoved event carries the strategy's new index.
        /// </summary>
        public virtual void MoveStrategy(Int32 index, Int32 offset)
        {
            Strategy strategy = m_strategies[index];
            m_strategies.RemoveAt(index);
            m_strategies.Insert(index + offset, strategy);
            _reinit_indexes();
            m_strategy_change.GenerateAsync(new StrategyChangeInfo(strategy.Index, ChangeType.ctMoved));
        }

        public virtual void FireChangeForAll(IEnvironment _environment)
        {
            IEventGenerator generator = _environment.EventsGenerators.GetGenerator(EventsID.eStrategyChange);
            foreach (Strategy strategy in m_strategies)
            {
                generator.GenerateAsync(new StrategyChangeInfo(strategy.Index, ChangeType.Cell_Change));
            }
        }
    }
}
