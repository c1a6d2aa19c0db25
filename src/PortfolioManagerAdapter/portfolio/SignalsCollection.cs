using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PortfolioManagerAdapter.portfolio
{
    /// <summary>
    /// One signal of a strategy's signal list; the host reaches it through its raw signal object.
    /// </summary>
    internal class Signal : ISignal_inner, HostStubs.ISignalServer
    {
        private String m_name;
        private Int32 m_real_index;
        private ITS_PortfolioStrategy.ESignalState m_state;
        private IntPtr m_raw;

        public Signal(String _name, Int32 _real_index)
        {
            m_name = _name;
            m_real_index = _real_index;
            m_state = ITS_PortfolioStrategy.ESignalState.ssOn;
        }

        public String Name
        {
            get { return m_name; }
        }

        public ITS_PortfolioStrategy.ESignalState State
        {
            get { return m_state; }
        }

        public Int32 RealIndex
        {
            get { return m_real_index; }
            set { m_real_index = value; }
        }

        /// <summary>
        /// The raw signal object: made on first use, it holds a weak handle of this signal, so the
        /// host reaches the signal as its server; freed with the signal.
        /// </summary>
        public unsafe NativeRef* this[NativeRef* result]
        {
            get
            {
                if (IntPtr.Zero == m_raw)
                {
                    m_raw = Marshal.AllocHGlobal(sizeof(IntPtr));
                    *(IntPtr*)m_raw = GCHandle.ToIntPtr(GCHandle.Alloc(this, GCHandleType.Weak));
                }
                *(IntPtr*)result = m_raw;
                return result;
            }
        }

        ~Signal()
        {
            if (IntPtr.Zero != m_raw)
            {
                GCHandle.FromIntPtr(Marshal.ReadIntPtr(m_raw)).Free();
                Marshal.FreeHGlobal(m_raw);
            }
        }

        public Object SerializeState
        {
            get { return m_name; }
            set { m_name = (String)value; }
        }
    }

    /// <summary>
    /// The signals of a strategy, in order.
    /// </summary>
    internal class SignalsCollection : ISignalsCollection_inner, IDisposable
    {
        /// <summary>
        /// Saved signals, in order: what SerializeState gives and takes, and what CopySignalCmd puts
        /// on the clipboard.
        /// </summary>
        [Serializable]
        public class SerializeHelper
        {
            private List<Object> m_signals = new List<Object>();

            public void AddSignal(ISignal_inner _signal)
            {
                m_signals.Add(_signal.SerializeState);
            }

            internal List<Object> Signals
            {
                get { return m_signals; }
            }
        }

        private List<Signal> m_signals = new List<Signal>();

        public Int32 Count
        {
            get { return m_signals.Count; }
        }

        public ISignal_inner Get(Int32 _index)
        {
            return m_signals[_index];
        }

        public ISignal_inner Last
        {
            get { return m_signals[m_signals.Count - 1]; }
        }

        public unsafe NativeRef* AddSignal(NativeRef* result, String _name)
        {
            m_signals.Add(new Signal(_name, m_signals.Count));
            return Last[result];
        }

        public void DeleteSignal(Int32 _index)
        {
            m_signals.RemoveAt(_index);
            UpdateSignals(false);
        }

        public void MoveSignal(Int32 _index, Int32 _offset)
        {
            Signal signal = m_signals[_index];
            m_signals.RemoveAt(_index);
            m_signals.Insert(_index + _offset, signal);
            UpdateSignals(false);
        }

        /// <summary>
        /// Setting replaces the whole list with the saved signals.
        /// </summary>
        public Object SerializeState
        {
            get
            {
                SerializeHelper helper = new SerializeHelper();
                m_signals.ForEach(helper.AddSignal);
                return helper;
            }
            set
            {
                m_signals.Clear();
                foreach (Object state in ((SerializeHelper)value).Signals)
                {
                    Signal signal = new Signal(null, m_signals.Count);
                    signal.SerializeState = state;
                    m_signals.Add(signal);
                }
            }
        }

        public unsafe NativeRef* this[NativeRef* result]
        {
            get { return result; }
        }

        /// <summary>
        /// Brings each signal's index in line with its place in the list.
        /// </summary>
        public void UpdateSignals(Boolean _force)
        {
            for (int i = 0; i < m_signals.Count; ++i)
            {
                m_signals[i].RealIndex = i;
            }
        }

        public void Dispose()
        {
            m_signals.Clear();
        }
    }
}
