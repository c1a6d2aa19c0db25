/*
 * Copies the whole signal list of one strategy to the clipboard. UpdateState enables the command
 * only when exactly one signal list is selected and that strategy has at least one signal. Do then
 * saves the strategy's inner SerializeState through SignalListBuffer and raises SignalsUpdated
 * asynchronously.
 */
namespace PortfolioManagerAdapter.portfolio.commands
{
    using System;

    using PMAdapterInterface;
    using PMAdapterInterface.commands;
    using PMAdapterInterface.environment;
    using PMAdapterInterface.portfolio;
    using SignalListBuffer = PortfolioCommon.Signals.SignalListBuffer;

    internal class CopySignalListCmd :  BaseCommand
    {
        public CopySignalListCmd(PortfolioManagerHost _host)
            : base(_host)
        {
            this.AddChangeCategory(ChangesCategory.Strategy_s);
            this.AddChangeCategory(ChangesCategory.Signal_lists);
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
            // CurrentSignalList holds strategy ids. Reading index 0 relies on the Enabled check,
            // which requires exactly one entry.
            int id = host.Environment.CurrentSignalList[0];
            SignalListBuffer.SaveRawDataToClipboard(
                host.StrategyColl.Get(id).SignalsInner.SerializeState);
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

            m_enabled = host.Environment.CurrentSignalList.Count == 1;
            // The strategy is looked up only after the count check, so index 0 is never read from
            // an empty or multiple selection.
            if(m_enabled)
            {
                m_enabled = host.StrategyColl.Get(
                    host.Environment.CurrentSignalList[0]).Signals.Count > 0;
            }

            return old != m_enabled;
        }
    }
}
