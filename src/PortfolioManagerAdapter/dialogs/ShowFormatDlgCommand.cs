/*
 * Four value-type activators for modal dialogs, each implementing IModalDlgActivator and holding
 * raw COM IUnknown pointers handed in by the caller. Each constructor dereferences a
 * pointer-to-pointer once and keeps the resulting interface pointer, together with any options,
 * for the dialog-showing members declared in the other parts of these partial structs.
 */
namespace PortfolioManagerAdapter.dialogs
{
    internal partial struct FormatStrategyDlgShower : PortfolioCommon.IModalDlgActivator
    {
        internal unsafe FormatStrategyDlgShower( IUnknown** _Strategy
                                               , IUnknown** _RAWStrategyManager
                                               , eFormatStrategyPages start_page )
        {
            // Only the pointer value is read out of the caller's slot, so later writes to
            // *_Strategy or *_RAWStrategyManager are not seen by this struct.
            m_strategy = *_Strategy;
            m_strategy_manager = *_RAWStrategyManager;
            // The page enum is kept as its underlying int value.
            m_start_page = ( int )start_page;
        }

        private unsafe IUnknown* m_strategy;
        private unsafe IUnknown* m_strategy_manager;
        private int m_start_page;
    } // FormatStrategyDlgShower

    //............................................................................
    internal partial struct AddSignalDlgShower : PortfolioCommon.IModalDlgActivator
    {
        internal unsafe AddSignalDlgShower( IUnknown** StrategyObject )
        {
            m_strategy = *StrategyObject;
        }

        private unsafe IUnknown* m_strategy;
    } // AddSignalDlgShower

    //............................................................................
    internal partial struct SelectPMMSignalShower : PortfolioCommon.IModalDlgActivator
    {
        internal unsafe SelectPMMSignalShower( IUnknown** _PortfolioStrategyManager )
        {
            m_portfolio_strategy_manager = *_PortfolioStrategyManager;
        }

        private unsafe IUnknown* m_portfolio_strategy_manager;
    } // SelectPMMSignalShower

    //............................................................................
    internal partial struct FormatSignalDlgShower : PortfolioCommon.IModalDlgActivator
    {
        internal unsafe FormatSignalDlgShower( IUnknown** _signal, bool _for_pmm )
        {
            // _for_pmm is stored unchanged next to the signal pointer.
            m_for_PMM = _for_pmm;
            m_signal = *_signal;
        }

        private bool m_for_PMM;
        private unsafe IUnknown* m_signal;
    } // FormatSignalDlgShower
}
