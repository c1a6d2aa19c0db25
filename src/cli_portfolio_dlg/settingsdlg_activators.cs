using System;

namespace cli_portfolio_dlg
{
    /// <summary>
    /// Modal settings dialog activator that carries a command id and one raw interface pointer. The
    /// pointer is stored as given, with no reference taken.
    /// </summary>
    abstract class qo : PortfolioCommon.IModalDlgActivator
    {
        unsafe IUnknown* m_pUnk;
        Boolean m_result;
        Int32 m_cmdID;

        public unsafe qo(Int32 cmdID, IUnknown* _pUnk)
        {
            m_pUnk = _pUnk;
            m_result = false;
            m_cmdID = cmdID;
        }

        /// <summary>
        /// Which settings dialog this opens is not known here, and nothing creates this activator.
        /// </summary>
        public abstract void DoModal();

        public Boolean Result
        {
            get { return m_result; }
        }
    }

    /// <summary>
    /// Same shape as qo: a command id plus an unowned interface pointer, with Result starting at
    /// false.
    /// </summary>
    abstract class qp : PortfolioCommon.IModalDlgActivator
    {
        unsafe IUnknown* m_pUnk;
        Boolean m_result;
        Int32 m_cmdID;

        public unsafe qp(Int32 cmdID, IUnknown* _pUnk)
        {
            m_pUnk = _pUnk;
            m_result = false;
            m_cmdID = cmdID;
        }

        /// <summary>
        /// Which settings dialog this opens is not known here, and nothing creates this activator.
        /// </summary>
        public abstract void DoModal();

        public Boolean Result
        {
            get { return m_result; }
        }
    }
}
