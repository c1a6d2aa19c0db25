namespace PortfolioManagerAdapter.dialogs
{
    /// <summary>
    /// Each shower creates the host dialog and opens it on the objects it keeps; the dialog works on
    /// them itself.
    /// </summary>
    internal partial struct FormatStrategyDlgShower
    {
        public unsafe void DoModal()
        {
            IFormatStrategyDlgPtr dlg;
            _GUID clsid = default;
            Module1.CreateInstance(&dlg, &clsid, null, 1);
            Module1.GetFormatStrategyDlg(&dlg)->DoModal(m_strategy, m_strategy_manager, m_start_page);
        }
    }

    internal partial struct AddSignalDlgShower
    {
        public unsafe void DoModal()
        {
            IAddSignalsDialogPtr dlg;
            _GUID clsid = default;
            Module1.CreateInstance(&dlg, &clsid, null, 1);
            Module1.GetAddSignalsDialog(&dlg)->AddSignals(m_strategy);
        }
    }

    /// <summary>
    /// The PMM signal is picked in the add-signals dialog, opened on the strategy manager.
    /// </summary>
    internal partial struct SelectPMMSignalShower
    {
        public unsafe void DoModal()
        {
            IAddSignalsDialogPtr dlg;
            _GUID clsid = default;
            Module1.CreateInstance(&dlg, &clsid, null, 1);
            Module1.GetAddSignalsDialog(&dlg)->SelectPMMSignal(m_portfolio_strategy_manager);
        }
    }

    internal partial struct FormatSignalDlgShower
    {
        public unsafe void DoModal()
        {
            IFormatSignalDialogPtr dlg;
            _GUID clsid = default;
            Module1.CreateInstance(&dlg, &clsid, null, 1);
            Module1.GetFormatSignalDialog(&dlg)->DoModal(m_signal, m_for_PMM);
        }
    }
}
