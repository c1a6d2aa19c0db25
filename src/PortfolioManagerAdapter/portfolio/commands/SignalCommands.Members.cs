using System;
using System.Collections.Generic;
using PMAdapterInterface;
using PMAdapterInterface.commands;
using PMAdapterInterface.environment;
using PortfolioManagerAdapter.dialogs;

namespace PortfolioManagerAdapter.portfolio.commands
{
    /// <summary>
    /// Opens the host's add-signals dialog on the strategy of the selected signal list.
    /// </summary>
    internal partial class AddSignalsCmd
    {
        public override unsafe void Do()
        {
            NativeRef strategy;
            IStrategy_inner target = host.StrategyColl.Get(host.Environment.CurrentSignalList[0]);
            PortfolioCommon.ModalDlgShower.Show(new AddSignalDlgShower((IUnknown**)target.get_RawStrategyObject(&strategy)));
        }

        public override bool UpdateState()
        {
            bool old = m_enabled;
            m_enabled = 1 == host.Environment.CurrentSignalList.Count;
            return old != m_enabled;
        }
    }

    internal partial class SelectPMMSignalsCmd
    {
        public override unsafe void Do()
        {
            NativeRef manager;
            PortfolioCommon.ModalDlgShower.Show(new SelectPMMSignalShower((IUnknown**)host.get_RawStrategyManager(&manager)));
        }
    }

    internal partial class FormatSignalCmd
    {
        public override unsafe void Do()
        {
            NativeRef signal;
            SignalIdOwned id = host.Environment.CurrentSignals[0];
            ISignal_inner target = host.StrategyColl.Get(id.StrategyID).SignalsInner.Get(id.Id.Value);
            PortfolioCommon.ModalDlgShower.Show(new FormatSignalDlgShower((IUnknown**)target[&signal], false));
        }

        /// <summary>
        /// Enabled for exactly one selected signal.
        /// </summary>
        public override bool UpdateState()
        {
            bool old = m_enabled;
            ICurrentSignals sel_signals = host.Environment.CurrentSignals;
            m_enabled = 1 == sel_signals.Count && null != sel_signals[0].Id;
            return old != m_enabled;
        }
    }

    /// <summary>
    /// The format-signal dialog's PMM variant is opened on the strategy manager, which holds the
    /// PMM signal.
    /// </summary>
    internal partial class FormatPMMSignalCmd
    {
        public override unsafe void Do()
        {
            NativeRef manager;
            PortfolioCommon.ModalDlgShower.Show(new FormatSignalDlgShower((IUnknown**)host.get_RawStrategyManager(&manager), true));
        }
    }

    internal partial class RemovePMMSignalCmd
    {
        public override void Do()
        {
            ((HostStubs.IStrategyManagerServer)host).SetPMMSignal(null);
        }
    }

    internal partial class RemoveSignalCmd
    {
        /// <summary>
        /// Deletes the selected signals, the highest index first so the others keep their places.
        /// </summary>
        public override void Do()
        {
            ICurrentSignals sel_signals = m_environment.CurrentSignals;
            List<SignalIdOwned> signals = new List<SignalIdOwned>();
            for (int i = 0; i < sel_signals.Count; ++i)
            {
                if (null != sel_signals[i].Id)
                    signals.Add(sel_signals[i]);
            }
            signals.Sort((a, b) => b.Id.Value.CompareTo(a.Id.Value));
            foreach (SignalIdOwned signal in signals)
            {
                host.StrategyColl.Get(signal.StrategyID).SignalsInner.DeleteSignal(signal.Id.Value);
            }
        }
    }

    /// <summary>
    /// Asks the host's editor to open the selected signal by its name.
    /// </summary>
    internal partial class OpenSignalCmd
    {
        public override unsafe void Do()
        {
            SignalIdOwned id = host.Environment.CurrentSignals[0];
            Signal signal = (Signal)host.StrategyColl.Get(id.StrategyID).SignalsInner.Get(id.Id.Value);
            IPLEditorCommandsPtr editor;
            int hr = HostStubs.ComServers.CreateInstance(&editor, "ITS_StudyRunner.IPLEditorCommands");
            if (hr < 0)
            {
                Module1._com_issue_error(hr);
            }
            Module1.GetEditorCommands(&editor)->OpenStudy(signal.Name);
        }
    }

    internal abstract partial class ShowStrategyPropertiesBaseCmd
    {
        /// <summary>
        /// Opens the host's format-strategy dialog for the selected strategy; a change to the
        /// strategy's saved state fires the strategy-change event.
        /// </summary>
        protected unsafe void show_dialog(eFormatStrategyPages _start_page)
        {
            NativeRef strategy_object, strategy_manager;
            IStrategy_inner strategy = host.StrategyColl.Get(host.Environment.CurrentStrategies[0]);
            PortfolioCommon.ObjectsThroughSerializeComparator before = new PortfolioCommon.ObjectsThroughSerializeComparator(strategy.SerializeState);

            PortfolioCommon.ModalDlgShower.Show(new FormatStrategyDlgShower((IUnknown**)strategy.get_RawStrategyObject(&strategy_object)
                                                                           , (IUnknown**)host.get_RawStrategyManager(&strategy_manager)
                                                                           , _start_page));

            if (before.IsChanged(strategy.SerializeState))
            {
                m_strategy_change.GenerateAsync(new StrategyChangeInfo(strategy.Index, ChangeType.Cell_Change));
            }
        }
    }

    internal partial class DragNDropSignalCmd
    {
        /// <summary>
        /// Drops the dragged signals one by one before the target signal (after it for a drop to
        /// its right) or at the end of a target signal list, then selects them at their new places.
        /// </summary>
        public override void Do(ICurrentContext _context, DropDirection _destination)
        {
            if (!IsValid(_context, _destination))
            {
                throw new InvalidOperationException("Command DragNDropSignal not enabled!");
            }

            SignalIdOwned target = extract_signal_id(_context);
            m_current_destination = is_signals_list_id(target)
                ? new SignalIdOwned(target.StrategyID, signals_coll(target).Count)
                : adapt_signal_id_by_drop_dest(target, _destination);

            // Each drop renumbers the pending sources, so they are read by index; the signals
            // dropped before are renumbered here the same way.
            for (int i = 0; i < m_source_signals_col.Count; ++i)
            {
                UpdateIndexesInCollection(m_res_selection, m_source_signals_col[i], m_current_destination);
                m_res_selection.Add(drag_drop_single_signal(m_source_signals_col[i]));
            }
            foreach (SignalIdOwned signal in m_res_selection)
            {
                host.Environment.CurrentSignals.SelectAsync(signal);
            }
        }

        private List<SignalIdOwned> extract_source_signals_col(ICurrentContext _context)
        {
            ICurrentSignals signals = (ICurrentSignals)_context;
            List<SignalIdOwned> col = new List<SignalIdOwned>();
            for (int i = 0; i < signals.Count; ++i)
            {
                if (null != signals[i].Id)
                    col.Add(signals[i]);
            }
            return col;
        }

        /// <summary>
        /// Moves a signal to another strategy: its saved state is inserted at the destination, the
        /// source is deleted, and the pending sources and the destination are renumbered.
        /// </summary>
        private SignalIdOwned cut_and_paste_signal(SignalIdOwned _from)
        {
            ISignalsCollection_inner src_coll = signals_coll(_from);
            ISignalsCollection_inner dst_coll = signals_coll(m_current_destination);

            SignalsCollection.SerializeHelper dst_state = (SignalsCollection.SerializeHelper)dst_coll.SerializeState;
            dst_state.Signals.Insert(m_current_destination.Id.Value, src_coll.Get(_from.Id.Value).SerializeState);
            dst_coll.SerializeState = dst_state;
            src_coll.DeleteSignal(_from.Id.Value);

            UpdateIndexesInCollection(m_source_signals_col, _from, m_current_destination);
            m_current_destination = UpdateSignalId(m_current_destination, _from, m_current_destination);
            return detect_dropped_item_index(dst_coll, m_current_destination);
        }
    }

    internal partial class DragNDropSignalListCmd
    {
        /// <summary>
        /// A signal list drops only over another single strategy or signal list.
        /// </summary>
        public override DropDirection GetDropDirection(ICurrentContext _context)
        {
            ICurrentSignalList signal_context = _context as ICurrentSignalList;
            int strategy_id = (null != signal_context && 1 == signal_context.Count)
                ? signal_context[0]
                : extract_strategy_id_unsafe(_context);

            return (s_invalid_strategy_id != strategy_id && m_source_strategy_id != strategy_id)
                ? DropDirection.over
                : DropDirection.none;
        }

        /// <summary>
        /// Appends every signal of the dragged list to the destination strategy's list.
        /// </summary>
        private void drop_signal_list(int _destination_strategy_id)
        {
            ISignalsCollection_inner src_coll = host.StrategyColl.Get(m_source_strategy_id).SignalsInner;
            ISignalsCollection_inner dst_coll = host.StrategyColl.Get(_destination_strategy_id).SignalsInner;

            SignalsCollection.SerializeHelper dst_state = (SignalsCollection.SerializeHelper)dst_coll.SerializeState;
            for (int i = 0; i < src_coll.Count; ++i)
            {
                dst_state.AddSignal(src_coll.Get(i));
            }
            dst_coll.SerializeState = dst_state;
        }
    }
}
