/*
 * Copies the selected signals to the clipboard. Do looks up each selected signal through its
 * strategy's inner signal collection and adds it to one SerializeHelper. It saves that helper
 * through SignalListBuffer and then raises SignalsUpdated asynchronously. UpdateState enables the
 * command only while at least one signal is selected, and Do throws if it is called while
 * disabled.
 */
namespace PortfolioManagerAdapter.portfolio.commands
{
    using System;

    using PMAdapterInterface;
    using PMAdapterInterface.commands;
    using PMAdapterInterface.environment;
    using PMAdapterInterface.portfolio;
    using SignalsCollection = PortfolioManagerAdapter.portfolio.SignalsCollection;
    using SignalListBuffer = PortfolioCommon.Signals.SignalListBuffer;

    internal class CopySignalCmd :  BaseCommand
    {
        public CopySignalCmd(PortfolioManagerHost _host)
            : base(_host)
        {
            this.AddChangeCategory(ChangesCategory.Strategy_s);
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

            SignalsCollection.SerializeHelper helper =
                    new SignalsCollection.SerializeHelper();
            for (int i = 0; i < m_environment.CurrentSignals.Count; ++i)
            {
                // Each selection entry names its strategy and signal id. The signal object is
                // taken from that strategy's SignalsInner rather than from the selection itself.
                ISignal_inner s = host.StrategyColl.Get(host.Environment.CurrentSignals[i].StrategyID).SignalsInner.Get(host.Environment.CurrentSignals[i].Id.Value);
                helper.AddSignal(s);
            }
            SignalListBuffer.SaveRawDataToClipboard(helper);
            m_environment.EventsGenerators.GetGenerator(
                    EventsID.SignalsUpdated).GenerateAsync(null);
        }

        public override void DoCmdID(int cmdID)
        {
            this.Do();
        }

        public override bool UpdateState()
        {
            bool old = m_enabled;

            m_enabled = host.Environment.CurrentSignals.Count > 0;

            // Returns true only when the enabled flag actually changed.
            return old != m_enabled;
        }



    }
}
