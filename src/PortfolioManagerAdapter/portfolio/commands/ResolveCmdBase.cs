/*
 * Base for commands that resolve the portfolio in a given mode, backtesting by default. It binds
 * the results-changed and grid-error-rows event generators at construction and registers for
 * resolve changes. DoCmdID records the caller's command id before Do, so
 * pre_prepare_resolve_action and show_report can log child command ids against it. verify_old
 * checks every strategy's grid, publishes the collected error rows, and warns when the host's PMM
 * signal is not ready. finish_resolve raises the results change asynchronously. Subclasses provide
 * the executer, the progress display, the post-load step and the report command.
 */
using System;
using System.Collections.Generic;

using BugSlayerClientNET;
using PowerLanguage;
using PMAdapterInterface;
using PMAdapterInterface.commands;
using PortfolioCommon;

namespace PortfolioManagerAdapter.portfolio.commands
{
  internal abstract partial class ResolveCmdBase : BaseCommand
  {
    #region private fields
    private PMAdapterInterface.environment.IEventGenerator m_results_change;
    private PMAdapterInterface.environment.IEventGenerator m_grid_error_rows;
    #endregion//private fields

    #region protected
    protected PMAdapterInterface.environment.Mode m_valid_mode;
    /// <summary>
    /// Holds the id given to DoCmdID, which stays 0 until then; it is the parent id in the command
    /// log.
    /// </summary>
    protected int m_cmdID;
    #endregion//protected fields

    #region public

    public ResolveCmdBase(PortfolioManagerHost _host) : base(_host)
    {
      m_valid_mode = PMAdapterInterface.environment.Mode.BACKTESTING;
      m_cmdID = 0;

      bool excHappened = true;
      try
      {
        _bind_generators();
        this.AddChangeCategory(PMAdapterInterface.environment.ChangesCategory.resolve);
        excHappened = false;
      }
      finally
      {
        if (excHappened) Dispose(true);
      }
    }

    public sealed override void DoCmdID(int cmdID)
    {
      m_cmdID = cmdID;
      Do();
    }
    #endregion//public

    #region protected
    protected virtual bool pre_prepare_resolve_action()
    {
      // A fresh child id is logged under m_cmdID and passed to PrepareAT; this base always returns
      // true.
      int cmd_id = IDSGeneratorNet.nextCmdID();
      BSClientNET.WriteTALogCommandGenerateCommand(m_cmdID, cmd_id);
      host.PrepareAT(cmd_id, false);
      return true;
    }

    protected unsafe delegate bool show_progress_dlg_impl(IUnknownPtr* _executer);
    protected unsafe abstract IPortfolioExecuterPtr* get_executer(IPortfolioExecuterPtr* _executer);
    protected virtual void show_report()
    {
      PortfolioCommon.BaseCommand cmd_report = host.Commands.GetCommand(get_report_id_command()) as PortfolioCommon.BaseCommand;
      // The report runs only when its command is enabled. Only the ICmdReportID report gets a
      // logged child id; other reports run through plain Do.
      if (cmd_report.Enabled)
      {
        if (CommandID.ICmdReportID == get_report_id_command())
        {
          int cmd_id = IDSGeneratorNet.nextCmdID();
          BSClientNET.WriteTALogCommandGenerateCommand(m_cmdID, cmd_id);
          cmd_report.DoCmdID(cmd_id);
        }
        else
        {
          cmd_report.Do();
        }
      }//if
    }
    abstract protected CommandID get_report_id_command();

    protected virtual void finish_resolve()
    {
      fire_results_change();
    }

    abstract protected bool show_calc_progress();
    abstract protected bool post_loading_data_action();

    protected bool verify_old()
    {
      int total_strategies = host.StrategyColl.Count;
      int error_strategies = 0;

      List<GridRangeOwned> error_rows = new List<GridRangeOwned>();

      for (int i = 0; i < total_strategies; ++i)
      {
        if (!host.StrategyColl.Get(i).GridInner.Verify(error_rows))
        {
          ++error_strategies;
        }
      }//for each

      // Any error row fails verification, even if some strategies passed.
      bool fire_event = (0 != error_rows.Count);

      if (fire_event)
      {
        m_grid_error_rows.Generate(error_rows);
      }

      // Counts as failed only when every strategy failed. With 3 strategies, 2 failures still pass
      // here unless error rows were reported. With 0 strategies, 0 != 0 is false, so it fails.
      bool portfolio_success = (error_strategies != total_strategies);

      // A missing signal only shows a warning and does not change the returned result.
      if (!host.PMMSignalReady)
      {
        ProductPathInfo.ProductPathInfo.MessageBox(string.Format("Signal {0} not found!", host.PMMSignal)
                                                    , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
      }

      return ((!fire_event) && portfolio_success);
    }

    protected void fire_results_change()
    {
      m_results_change.GenerateAsync(null);
    }
    #endregion//protected

    #region private
    /// <summary>
    /// Maps each enabled strategy's index to a snapshot of its readiness; disabled strategies are
    /// left out.
    /// </summary>
    private Dictionary<int, SStrategyState> get_active_strategies()
    {
      Dictionary<int, SStrategyState> active_strategies = new Dictionary<int, SStrategyState>();
      int total_strategies = host.StrategyColl.Count;
      for (int i = 0; i < total_strategies; ++i)
      {
        IStrategy_inner strategy = host.StrategyColl.Get(i);
        if (strategy.Enabled)
        {
          active_strategies[i] = new SStrategyState(strategy.SignalsIsReady, strategy.SymbolsIsEmpty);
        }
      }//for each
      return active_strategies;
    }

    private void _bind_generators()
    {
      PMAdapterInterface.environment.IEventsGeneratorsFactory gens = host.Environment.EventsGenerators;
      m_results_change = gens.GetGenerator(PMAdapterInterface.environment.EventsID.RESULTS_CHANGED);
      m_grid_error_rows = gens.GetGenerator(PMAdapterInterface.environment.EventsID.GRID_ERROR_ROWS);
    }

    private class SStrategyState
    {
      public bool signals_ready;
      public bool symbols_present;

      public SStrategyState(bool _ready_signals, bool _symbols_empty)
      {
        signals_ready = _ready_signals;
        // symbols_present inverts the host's empty flag, so is_ready needs ready signals and at
        // least one symbol.
        symbols_present = !_symbols_empty;
      }

      public bool is_ready()
      {
        return (signals_ready && symbols_present);
      }
    }
    #endregion//private
  }//class
}//namespace
