/*
 * Pastes clipboard contents into the selected signal lists. Enabled recomputes the state on every
 * read, so the clipboard is checked again at the moment the command runs. If the clipboard holds
 * signal-list data, each selected strategy's inner signal state is set from a restore of that
 * data. If it holds strategies instead, the work is handed to the pasteStrategies command.
 */
namespace PortfolioManagerAdapter.portfolio.commands
{
    using System;

    using PMAdapterInterface;
    using PMAdapterInterface.commands;
    using PMAdapterInterface.environment;
    using PMAdapterInterface.portfolio;
    using SignalListBuffer = PortfolioCommon.Signals.SignalListBuffer;

    internal class PasteToSignalListCmd :  BaseCommand
    {
        public PasteToSignalListCmd(PortfolioManagerHost _host)
            : base(_host)
        {
            this.AddChangeCategory(ChangesCategory.Strategy_s);
            this.AddChangeCategory(ChangesCategory.Signals);
        }

        public override bool Enabled
        {
            get
            {
                // UpdateState refreshes m_enabled from the current selection and clipboard before
                // base.Enabled reads it. Do's own Enabled check therefore reflects the clipboard
                // as it is now.
                this.UpdateState();
                return base.Enabled;
            }
        }

        public override void Do(object _data)
        {
            this.Do();
        }

        public override void Do()
        {
            if (!Enabled)
            {
                throw new System.InvalidOperationException("Command not enabled!");
            }
            if (SignalListBuffer.IsMeInClipboard())
            {
                for (int i = 0; i < host.Environment.CurrentSignalList.Count; ++i)
                {
                    int strategy_id = host.Environment.CurrentSignalList[i];
                    // The restore is called inside the loop, once for each selected strategy.
                    object data = SignalListBuffer.RestoreRawDataFromClipBoard();
                    // The data goes to the setter of SerializeState, whose getter is what
                    // CopySignalListCmd puts on the clipboard.
                    host.StrategyColl.Get(strategy_id).SignalsInner.SerializeState = data;
                }
            }
            else if (PortfolioCommon.Strategies.StrategiesBuffer.IsMeInClipboard())
            {
                // With strategies on the clipboard instead of a signal list, the command
                // registered as pasteStrategies is run. The selected signal lists are not touched.
                this.m_host.Commands.GetCommand(
                        CommandID.pasteStrategies).Do();
            }
        }

        public override void DoCmdID(int cmdID)
        {
            this.Do();
        }

        public override bool UpdateState()
        {
            bool old = m_enabled;

            m_enabled = host.Environment.CurrentSignalList.Count >= 1;
            if (m_enabled)
            {
                // Either clipboard format enables the command, matching the two branches in Do.
                m_enabled = SignalListBuffer.IsMeInClipboard() ||
                            PortfolioCommon.Strategies.StrategiesBuffer.
                                IsMeInClipboard();
            }

            return old != m_enabled;
        }
    }
}
