/*
 * Reorders signals within a strategy, moves them between strategies and moves whole signal lists,
 * in response to drag and drop. DragNDropSignalCmd finds the drop target from a context that names
 * either one signal or a whole signal list. For each dragged signal it then either moves it inside
 * one collection or cuts and pastes it across strategies. After a move it renumbers the stored
 * source ids and the destination id, so that later moves in the same drop still point at the right
 * entries. The list commands read one strategy id from the context when built; on Do they drop the
 * list, empty the source collection and select the destination.
 */
using System;
using System.Collections.Generic;
using PMAdapterInterface.environment;
using PMAdapterInterface.commands;
using PMAdapterInterface;

namespace PortfolioManagerAdapter.portfolio.commands
{
    internal partial class DragNDropSignalCmd : BaseDynamicCommand
    {
        public DragNDropSignalCmd(PortfolioManagerHost _host, ICurrentContext _context)
            : base(_host)
        {
            m_res_selection = new List<SignalIdOwned>();

            try
            {
                // The destination holds the invalid sentinel until a drop gives a real target.
                m_current_destination = s_invalid_signal_id;
                m_source_signals_col = extract_source_signals_col(_context);
            }
            catch (Exception)
            {
                Dispose(true);
                throw;
            }
        }

        public sealed override DropDirection GetDropDirection(ICurrentContext _context)
        {
            // Uses the non-throwing extraction, so an unsuitable context while hovering gives none
            // instead of an exception.
            SignalIdOwned _target_id = extract_signal_id_impl(_context, false);

            if (s_invalid_signal_id == _target_id)
            {
                return DropDirection.none;
            }
            else
            {
                // A whole signal-list target only accepts a drop over it; a single signal offers
                // both sides, combined as one flag value.
                return is_signals_list_id(_target_id)
                    ? DropDirection.over
                    : DropDirection.left | DropDirection.right;
            }
        }

        /// <summary>
        /// Moves within one strategy's collection, then renumbers the stored source ids and finally
        /// the destination; UpdateIndexesInCollection runs first because it needs the destination's
        /// value from before the move. Trace: from 7 to 5 puts the signal at 5, moves the
        /// destination to 6 and reports 5 as the dropped index.
        /// </summary>
        private SignalIdOwned move_signal(SignalIdOwned _from)
        {
            ISignalsCollection_inner dst_coll = host.StrategyColl.Get(m_current_destination.StrategyID).SignalsInner;
            int src_ind = _from.Id.Value;
            int dst_ind = m_current_destination.Id.Value;
            move_signal_impl(dst_coll, dst_ind, src_ind);

            UpdateIndexesInCollection(m_source_signals_col, _from, m_current_destination);
            m_current_destination = UpdateSignalId(m_current_destination, _from, m_current_destination);
            return detect_dropped_item_index(dst_coll, m_current_destination);
        }

        /// <summary>
        /// Same-strategy drops reorder in place; otherwise the signal goes through
        /// cut_and_paste_signal.
        /// </summary>
        private SignalIdOwned drag_drop_single_signal(SignalIdOwned _from)
        {
            return m_current_destination.StrategyID == _from.StrategyID
                ? move_signal(_from)
                : cut_and_paste_signal(_from);
        }

        /// <summary>
        /// Adjusts a stored id for one removal at _from and one insertion at _to. Ids after the
        /// removed slot in the same strategy drop by one, and ids at or after the insertion slot in
        /// the target strategy rise by one; both tests compare against the old value. Example in
        /// one strategy with from 2 and to 5: old 4 gives 3, and old 6 gives 6.
        /// </summary>
        private SignalIdOwned UpdateSignalId(SignalIdOwned _oldId, SignalIdOwned _from, SignalIdOwned _to)
        {
            int _new_id = _oldId.Id.Value;

            if (_from.StrategyID == _oldId.StrategyID)
            {
                if (_from.Id.Value < _oldId.Id.Value)
                {
                    _new_id = _new_id - 1;
                }
            }

            if (_to.StrategyID == _oldId.StrategyID)
            {
                if (_to.Id.Value <= _oldId.Id.Value)
                {
                    _new_id = _new_id + 1;
                }
            }

            return
                new SignalIdOwned(_oldId.StrategyID, _new_id);
        }

        /// <summary>
        /// Applies the same rule as UpdateSignalId to every entry, replacing each one in place with
        /// a new SignalIdOwned.
        /// </summary>
        private void UpdateIndexesInCollection(List<SignalIdOwned> _col, SignalIdOwned _from, SignalIdOwned _to)
        {
            for (int index = 0; index < _col.Count; ++index)
            {
                SignalIdOwned item = _col[index];
                int newId = item.Id.Value;

                if (_from.StrategyID == item.StrategyID)
                {
                    if (_from.Id.Value < item.Id.Value)
                    {
                        newId = newId - 1;
                    }
                }

                if (_to.StrategyID == item.StrategyID)
                {
                    if (_to.Id.Value <= item.Id.Value)
                    {
                        newId = newId + 1;
                    }
                }

                _col[index] = new SignalIdOwned(item.StrategyID, newId);
            }
        }

        private ISignalsCollection_inner signals_coll(SignalIdOwned _id)
        {
            return host.StrategyColl.Get(_id.StrategyID).SignalsInner;
        }

        /// <summary>
        /// Passes MoveSignal a signed distance rather than a target index; a forward move is one
        /// shorter because taking out the source shifts later entries down. Example: src 2 and dst
        /// 5 give 2, so the signal lands at 4, just before the old entry at 5; src 7 and dst 5 give
        /// -2.
        /// </summary>
        private void move_signal_impl(ISignalsCollection_inner _sgnls_coll, int _dst_signal_id, int _src_signal_id)
        {
            bool incDst = _dst_signal_id > _src_signal_id;
            _sgnls_coll.MoveSignal(_src_signal_id, _dst_signal_id - (incDst ? 1 : 0) - _src_signal_id);
        }

        private static SignalIdOwned extract_signal_id(ICurrentContext _context)
        {
            return extract_signal_id_impl(_context, true);
        }
        private static SignalIdOwned extract_signal_id_unsafe(ICurrentContext _context)
        {
            return extract_signal_id_impl(_context, false);
        }
        /// <summary>
        /// With _safe set, any unusable context throws; otherwise it returns s_invalid_signal_id,
        /// which the hover check turns into none. A signal-list context gives its strategy id
        /// paired with s_none_signal_idx, which marks the whole list as the target.
        /// </summary>
        private static SignalIdOwned extract_signal_id_impl(ICurrentContext _context, bool _safe)
        {
            ICurrentSignalList signal_list_sel = _context as ICurrentSignalList;

            if (null != signal_list_sel)
            {
                if (1 != signal_list_sel.Count)
                {
                    if (_safe)
                    {
                        throw new Exception("selection must be single!");
                    }
                    return s_invalid_signal_id;
                }

                return
                    new SignalIdOwned(signal_list_sel[0], s_none_signal_idx);
            }
            else
            {
                ICurrentSignals signal_sel = _context as ICurrentSignals;

                if (null == signal_sel)
                {
                    if (_safe)
                    {
                        throw new InvalidCastException("invalid context data type");
                    }
                    return s_invalid_signal_id;
                }
                else
                {
                    if (1 != signal_sel.Count)
                    {
                        if (_safe)
                        {
                            throw new Exception("selection must be single!");
                        }
                        return s_invalid_signal_id;
                    }

                    SignalIdOwned _src_signal = signal_sel[0];
                    // A signal with no index, or a negative one, is not accepted as a drag id.
                    if (_src_signal.Id.HasValue && 0 <= _src_signal.Id.Value)
                    {
                        return
                            new SignalIdOwned(_src_signal.StrategyID, _src_signal.Id.Value);
                    }

                    if (_safe)
                    {
                        throw new Exception("signal id is not specified!");
                    }

                    return s_invalid_signal_id;
                }
            }
        }

        /// <summary>
        /// Turns a signal target and a side into an insertion index: left inserts at the signal's
        /// own index and right just after it; over and none throw.
        /// </summary>
        private static SignalIdOwned adapt_signal_id_by_drop_dest(SignalIdOwned _src, DropDirection _direction)
        {
            switch (_direction)
            {
                case DropDirection.left:
                    return
                        new SignalIdOwned(_src.StrategyID, _src.Id.Value);
                case DropDirection.right:
                    return
                        new SignalIdOwned(_src.StrategyID, _src.Id.Value + 1);
            };

            throw new IndexOutOfRangeException("invalid destination");
        }

        /// <summary>
        /// Reports where the last dropped signal ended up: one before the destination index when
        /// that lies inside the collection, otherwise the last item. The second case also covers
        /// list targets that carry s_none_signal_idx. Example: destination 6 in a 10-item
        /// collection gives 5, and a list target in a 10-item collection gives 9.
        /// </summary>
        private static SignalIdOwned detect_dropped_item_index(ISignalsCollection_inner _dst, SignalIdOwned _to)
        {
            int _count = _dst.Count;
            if (s_none_signal_idx != _to.Id.Value)
            {
                if (_count > _to.Id.Value - 1)
                {
                    return
                        new SignalIdOwned(_to.StrategyID, _to.Id.Value - 1);
                }
            }

            return
                new SignalIdOwned(_to.StrategyID, _count - 1);
        }

        private static bool is_signals_list_id(SignalIdOwned _id)
        {
            return s_none_signal_idx == _id.Id.Value;
        }

        /// <summary>
        /// Sentinel for no usable target; extracted ids are compared against it to reject a drop.
        /// </summary>
        private static SignalIdOwned s_invalid_signal_id = new SignalIdOwned(-1, -1);
        /// <summary>
        /// Marks an id that refers to a whole signal list rather than one signal; int.MaxValue
        /// keeps it above any real index.
        /// </summary>
        private static int s_none_signal_idx = int.MaxValue;
        /// <summary>
        /// Ids of the dragged signals, renumbered after each move so they keep matching their
        /// current positions.
        /// </summary>
        private System.Collections.Generic.List<SignalIdOwned> m_source_signals_col;
        private readonly System.Collections.Generic.List<SignalIdOwned> m_res_selection;
        private SignalIdOwned m_current_destination;
    }

    /// <summary>
    /// Records the source strategy once at construction and disposes the command before rethrowing
    /// when the context does not give exactly one strategy.
    /// </summary>
    internal abstract class DragNDropSignalListBaseCmd : BaseDynamicCommand
    {
        protected int m_source_strategy_id;

        public DragNDropSignalListBaseCmd(PortfolioManagerHost _host, ICurrentContext _context)
            : base(_host)
        {
            try
            {
                m_source_strategy_id = strategy_id(_context);
            }
            catch (Exception)
            {
                Dispose(true);
                throw;
            }
        }

        /// <summary>
        /// Accepts either a signal-list selection or a strategy selection holding exactly one entry
        /// and returns its strategy id. A signal list wins when the context is both, and anything
        /// else throws.
        /// </summary>
        protected int strategy_id(ICurrentContext _context)
        {
            ICurrentSignalList signal_context = _context as ICurrentSignalList;
            ICurrentStrategies strategy_context = _context as ICurrentStrategies;

            if (null == signal_context && null == strategy_context
                || 1 != (null != signal_context ? signal_context.Count : strategy_context.Count))
            {
                throw new InvalidOperationException("Invalid Context");
            }

            return null == signal_context
                ? strategy_context[0]
                : signal_context[0];
        }
    }

    internal partial class DragNDropSignalListCmd : DragNDropSignalListBaseCmd
    {
        public DragNDropSignalListCmd(PortfolioManagerHost _host, ICurrentContext _context)
            : base(_host, _context)
        {
        }

        public sealed override void Do(ICurrentContext _context, DropDirection _destination)
        {
            if (!IsValid(_context, _destination))
            {
                throw new InvalidOperationException("Command DragNDropSignalList not enabled!");
            }

            int _destination_strategy_id = strategy_id(_context);

            // The list is dropped first; the source is emptied and the destination selected only
            // afterwards.
            drop_signal_list(_destination_strategy_id);
            clear_dragged_signal_list();
            adjust_selection(_destination_strategy_id);
        }

        private void clear_dragged_signal_list()
        {
            ISignalsCollection_inner signal_src_coll = host.StrategyColl.Get(m_source_strategy_id).SignalsInner;
            int signal_count = signal_src_coll.Count;

            // Deletes index 0 as many times as the collection held signals at the start, relying
            // on later signals shifting down after each delete. An empty collection is skipped,
            // since the do-while would otherwise delete once.
            if (0 < signal_count)
            {
                int signal_index = signal_count;

                do
                {
                    signal_src_coll.DeleteSignal(0);
                }
                while (0 < --signal_index);
            }
        }

        private void adjust_selection(int _destination_strategy_id)
        {
            host.Environment.CurrentSignalList.SelectAsync(_destination_strategy_id);
        }
    }
}
