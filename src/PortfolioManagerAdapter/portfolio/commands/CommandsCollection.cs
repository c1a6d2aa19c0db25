/*
 * Builds the registry that maps portfolio CommandIDs to command objects, all sharing one
 * PortfolioManagerHost. Fixed commands are created once in the constructor and stored through the
 * base collection. Six IDs map instead to creators, which build a new dynamic command with the
 * current context each time one is requested. If construction fails partway, the instance disposes
 * itself. Disposal clears the creator table and then runs the base collection's cleanup.
 */
using PMAdapterInterface.commands;
using PMAdapterInterface.environment;
using PMAdapterInterface.portfolio;
using PortfolioCommon;
using PortfolioManagerAdapter.portfolio.commands.details;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PortfolioManagerAdapter.portfolio.commands
{
    internal sealed class CommandsCollection : CommandsCollectionBase, System.IDisposable
    {
        private PortfolioManagerHost m_host;
        /// <summary>
        /// Holds creators rather than commands, because dynamic commands need the context that
        /// exists at request time.
        /// </summary>
        private Dictionary<CommandID, IDynamicCommandCreator> m_dyn_cmds;

        public CommandsCollection(PortfolioManagerHost _host)
        {
            this.m_host = _host;
            this.m_dyn_cmds = new Dictionary<CommandID, IDynamicCommandCreator>();
            // This flag stays false if any Add or constructor call throws. The finally block then
            // disposes what was already registered before the exception propagates.
            bool constructed = false;
            try
            {
                base.Add(CommandID.InstrFormat, new FormatInstrumentsWithoutAddingCmd(this.m_host));
                base.Add(CommandID.InstrFormatAdd, new FormatInstrumentsWithAddingCmd(this.m_host));
                base.Add(CommandID.InstrInsert, new InsertTradeableSymbolCmd(this.m_host));
                base.Add(CommandID.SignalInstrInsert, new InsertInformationalSymbolCmd(this.m_host));
                // DeleteRowCmd is registered again under SignalInstrRemove, as a separate
                // instance, so both IDs perform the same row deletion.
                base.Add(CommandID.InstrRemove, new DeleteRowCmd(this.m_host));
                base.Add(CommandID.StrategyAdd, new AddStrategyCmd(this.m_host));
                base.Add(CommandID.StrategyRemove, new RemoveStrategyCmd(this.m_host));
                base.Add(CommandID.StrategyDown, new MoveStrategyDownCmd(this.m_host));
                base.Add(CommandID.StrategyUp, new MoveStrategyUpCmd(this.m_host));
                base.Add(CommandID.StrategySignal, new ShowStrategySignalsCmd(this.m_host));
                base.Add(CommandID.StrategyProperties, new ShowStrategyPropertiesCmd(this.m_host));
                base.Add(CommandID.StrategyBackTest, new BackTestCmd(this.m_host));
                base.Add(CommandID.PortfolioBackTest, new RTBackTestCmd(this.m_host));
                base.Add(CommandID.PortfolioStart, new AutoTradeCmd(this.m_host));
                base.Add(CommandID.PortfolioCancel, new FinishRTCmd(this.m_host));
                base.Add(CommandID.StopATImmediately, new StopRTCalcCmd(this.m_host));
                base.Add(CommandID.StopATImmediatelyReally, new StopATImmediatelyCmd(this.m_host));
                base.Add(CommandID.StopATAfterHibernate, new StopATAfterHibernateCmd(this.m_host));
                base.Add(CommandID.StrategyOptimize, new OptimizeCmd(this.m_host));
                // CopySignalHorizontal later reuses the same command type as CopyGrid, through
                // another instance.
                base.Add(CommandID.CopyGrid, new CopyGridDataCmd(this.m_host));
                base.Add(CommandID.PasteGrid, new PasteGridDataCmd(this.m_host));
                base.Add(CommandID.ShowPerfomanceReport, new ShowPerfomanceReportCmd(this.m_host));
                base.Add(CommandID.ShowOptimizationReport, new ShowOptimizationReportCmd(this.m_host));
                base.Add(CommandID.ShowClassicOptimizationReport, new ShowClassicOptimizationReportCmd(this.m_host));
                base.Add(CommandID.ShowWFOOptimizationReport, new ShowWFOOptimizationReportCmd(this.m_host));
                base.Add(CommandID.ShowRTProgress, new ShowRTProgressCmd(this.m_host));
                base.Add(CommandID.ShowATProgress, new ShowATProgressCmd(this.m_host));
                base.Add(CommandID.InstrManualEdit, new ManualEditSymbolCmd(this.m_host));
                base.Add(CommandID.InstrDown, new MoveTradeableSymbolDownCmd(this.m_host));
                base.Add(CommandID.InstrUp, new MoveTradeableSymbolUpCmd(this.m_host));
                base.Add(CommandID.SignalInstrDown, new MoveInformationSymbolDownCmd(this.m_host));
                base.Add(CommandID.SignalInstrUp, new MoveInformationSymbolUpCmd(this.m_host));
                base.Add(CommandID.SignalInstrRemove, new DeleteRowCmd(this.m_host));
                base.Add(CommandID.ClearInstrument, new ClearInstrumentCmd(this.m_host));
                base.Add(CommandID.TradeableSymbolFormat, new FormatTradeableSymbolCmd(this.m_host));
                base.Add(CommandID.ImportInstrumentList, new ImportInstrumentListCmd(this.m_host));
                base.Add(CommandID.ExportInstrumentList, new ExportInstrumentListCmd(this.m_host));
                base.Add(CommandID.SignalAdd, new AddSignalsCmd(this.m_host));
                base.Add(CommandID.SelectPMMSignals, new SelectPMMSignalsCmd(this.m_host));
                base.Add(CommandID.FormatPMMSignal, new FormatPMMSignalCmd(this.m_host));
                base.Add(CommandID.RemovePMMSignal, new RemovePMMSignalCmd(this.m_host));
                base.Add(CommandID.SignalRemove, new RemoveSignalCmd(this.m_host));
                base.Add(CommandID.SignalFormat, new FormatSignalCmd(this.m_host));
                base.Add(CommandID.SignalUp, new MoveSignalUpCmd(this.m_host));
                base.Add(CommandID.SignalDown, new MoveSignalDownCmd(this.m_host));
                base.Add(CommandID.CopySignal, new CopySignalCmd(this.m_host));
                base.Add(CommandID.PasteSignal, new PasteToSignalListCmd(this.m_host));
                base.Add(CommandID.CopySignalList, new CopySignalListCmd(this.m_host));
                base.Add(CommandID.CopyInstrumentList, new CopySymbolListCmd(this.m_host));
                base.Add(CommandID.PasteStrategyGrid, new PasteToStrategyCmd(this.m_host));
                base.Add(CommandID.CopySignalHorizontal, new CopyGridDataCmd(this.m_host));
                base.Add(CommandID.PasteInstrumentList, new PasteToSymbolListCmd(this.m_host));
                base.Add(CommandID.PasteTradeableSymbol, new PasteToTradeableSymbolCmd(this.m_host));
                base.Add(CommandID.CloneStrategy, new CloneStrategyCmd(this.m_host));
                base.Add(CommandID.OpenSignal, new OpenSignalCmd(this.m_host));
                base.Add(CommandID.CopyStrategy, new CopyStrategyCmd(this.m_host));
                base.Add(CommandID.PasteStrategy, new PasteStrategyCmd(this.m_host));
                // Dynamic IDs go only into m_dyn_cmds, never into the base collection, so
                // CreateDynamicCommand can only serve these six.
                this.m_dyn_cmds.Add(CommandID.PMMSignalFormatDraft, new PMMSignalFormatDraftCreator());
                this.m_dyn_cmds.Add(CommandID.PMMSignalFormatWatch, new PMMSignalFormatWatchCreator());
                this.m_dyn_cmds.Add(CommandID.SignalFormatDraft, new SignalFormatDraftCreator());
                this.m_dyn_cmds.Add(CommandID.SignalFormatWatch, new SignalFormatWatchCreator());
                this.m_dyn_cmds.Add(CommandID.StrategyPMMSignalFormatPromote, new StrategyPMMSignalFormatPromoteCreator());
                this.m_dyn_cmds.Add(CommandID.SignalPromoteToPriced, new SignalPromoteToPricedCreator());
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    this.Dispose();
                }
            }
        }

        private void clear_dynamic_commands()
        {
            this.m_dyn_cmds.Clear();
        }

        /// <summary>
        /// Returns null when the external enabler check fails for this ID. Otherwise it builds a
        /// new command from the matching creator with the given context.
        /// </summary>
        public sealed override IDynamicCommand CreateDynamicCommand(CommandID id, ICurrentContext _context)
        {
            if (!CommandsCollectionBase.CheckForExternalEnablerNow(id, this.m_host.Environment))
            {
                return null;
            }
            // The dictionary indexer throws KeyNotFoundException for any ID outside the six
            // registered creators.
            return this.m_dyn_cmds[id].create(this.m_host, _context);
        }

        /// <summary>
        /// Not virtual, since the class is sealed. Only the parameterless Dispose() reaches it.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.clear_dynamic_commands();
                }
                finally
                {
                    // This sits in finally, so the base collection is disposed even if clearing
                    // the creators throws.
                    base.Dispose();
                }
            }
        }

        public sealed override void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
