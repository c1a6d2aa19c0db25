/*
 * Runs the optimize manager's resolve dialog for an executer as a modal activator and keeps the
 * dialog's result for Result.
 */
using System;

namespace cli_portfolio_dlg
{
    class optimize_activator : PortfolioCommon.IModalDlgActivator
    {
        unsafe IUnknown* m_executer;
        unsafe IUnknown* m_opt_mngr;
        Boolean m_result;
        
        /// <summary>
        /// Copies the raw interface pointer out of each wrapper by reading the wrapper's memory as
        /// an IUnknown pointer.
        /// </summary>
        public unsafe optimize_activator( IUnknownPtr* _executer,  IUnknownPtr* _opt_mngr )
        { 
            m_executer = *(IUnknown**)_executer;
            m_opt_mngr = *(IUnknown**)_opt_mngr;
            m_result = false;
        }

        /// <summary>
        /// The optimize manager gives the host's optimization dialog for the executer.
        /// </summary>
        public unsafe void DoModal()
        {
            IOptimizeManagerPtr opt_mngr;
            Module1.QueryInterface(&opt_mngr, m_opt_mngr);
            IResolveDlgPtr dlg;
            Module1.SetNull(&dlg);
            Module1.GetOptimizeManager(&opt_mngr)->CreateResolveDlg(m_executer, &dlg);
            m_result = Module1.GetResolveDlg(&dlg)->DoModal();
        }

        /// <summary>
        /// False until DoModal has run.
        /// </summary>
        public Boolean Result
        {
            get { return m_result; }
        }
    }
}
