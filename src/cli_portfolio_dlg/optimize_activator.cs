using System;

namespace cli_portfolio_dlg
{
    /// <summary>
    /// Activator for the composite optimizer dialog. It keeps raw interface pointers to the
    /// executer and the optimizer manager, and Result stays false until the dialog reports success.
    /// </summary>
    class optimize_activator : PortfolioCommon.IModalDlgActivator
    {
        unsafe IUnknown* m_executer;
        unsafe IUnknown* m_opt_mngr;
        Boolean m_result;
        
        public unsafe optimize_activator( at* _executer,  at* _opt_mngr )
        { 
            // Each argument holds an interface pointer, so it is read through one level of
            // indirection. The pointer is copied without AddRef, so the caller must keep both
            // objects alive while this activator is in use.
            m_executer = *(IUnknown**)_executer;
            m_opt_mngr = *(IUnknown**)_opt_mngr;
            m_result = false;
        }

        public void DoModal()
        {
            throw new NotImplementedException();
        }

        public Boolean Result
        {
            get { return m_result; }
        }
    }
}
