/*
 * Implements the portfolio manager adapter. It owns the command collection, the strategies
 * collection and the automated-trading object, exposes them and other settings objects through
 * read-only properties, and owns a native implementation through PortfolioManagerImplPtr. Host
 * callbacks arrive through the explicit PortfolioManagerHost members, and OnResolved either
 * updates automated trading or switches it off and reports a calculation error. Serialize writes
 * the snapshot from _get_serialize_state with BinaryFormatter. Disposal releases owned managed
 * objects first, then the base class, then the pointer wrapper; a nested namespace keeps a helper
 * that fills a symbol from a default symbol.
 */
using System;
using PMAdapterInterface;
using PMAdapterInterface.environment;
using PMAdapterInterface.portfolio;
using cli_auto_ptr;
using PortfolioManagerAdapter.portfolio.commands;
using PortfolioManagerAdapter.portfolio.details;
using SimplesNET;

using PortfolioCommon;
using System.IO;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;

namespace PortfolioManagerAdapter.portfolio
{            
    public partial class PortfolioManager : PMAdapterInterface.portfolio.PortfolioManagerImpl, PortfolioManagerHostEx, PMAdapterInterface.portfolio.IPortfolioBarPerformanceRaw
    {
        private IEnvironment m_environment;
        private readonly PortfolioManagerImplPtr m_impl;
        private CommandsCollection m_cmd_coll;
        private SymbolsCommonSettings m_symbols_common;
        private PortfolioProperties m_portfolio_properties;
        private DefaultSymbolInfo m_default_sym_info;
        private StrategiesColl m_strategies;
        private ResolutionPluginsImpl m_resolutionPlugins;
        private PortfolioATRTImpl m_at_rt;
        private IEventGenerator m_results_change;
        private Boolean m_deactivating_AT_in_progress;

        /// <summary>
        /// Disposes the owned collections before reset(null) deletes the native implementation;
        /// reset deletes the previous object whenever it differs from the new null pointer.
        /// </summary>
        private unsafe void destroy_owned()
        {
            if (null != m_cmd_coll)
                m_cmd_coll.Dispose();
            if (null != m_strategies)
                m_strategies.Dispose();

            if (null != m_at_rt)
                m_at_rt.Dispose();

            m_impl.reset(null);
        }

        public sealed override PMAdapterInterface.commands.ICommandsCollection Commands
        {
            get { return m_cmd_coll; }
        }

        public sealed override PMAdapterInterface.portfolio.IPortfolioStrategies Strategies
        {
            get { return m_strategies; }
        }

        public sealed override PMAdapterInterface.portfolio.ISymbolsProperties SymbolsCommonSettings
        {
            get { return m_symbols_common; }
        }

        public sealed override PMAdapterInterface.portfolio.IPortfolioProperties PortfolioProperties
        {
            get { return m_portfolio_properties; }
        }

        public sealed override PMAdapterInterface.portfolio.IDefaultSymbolsInfo DefaultSymbolInfo
        {
            get { return m_default_sym_info; }
        }

        public sealed override PMAdapterInterface.portfolio.IPortfolioAT ATRT
        {
            get { return m_at_rt; }
        }

        public sealed override PMAdapterInterface.portfolio.IResolutionPlugins ResolutionPlugins
        {
            get { return m_resolutionPlugins; }
        }

        /// <summary>
        /// No signals object is provided; callers get null.
        /// </summary>
        public sealed override PMAdapterInterface.portfolio.ISignalsInfo Signals
        {
            get { return null; }
        }

        public sealed override DataServerMode ServerMode
        {
            set
            {
                _apply_data_server_mode(value);
            }
        }

        /// <summary>
        /// Starts from a fixed fallback name, passed by reference to the registry reader, and
        /// returns whatever that call leaves in it. The setter writes under the same key.
        /// </summary>
        public static String DefaultDataFeed
        {
            get 
            {
                String res = "Interactive Brokers";
                RegHelpers.ReadRegistryString("MCPortfolio", "DefaultDataFeed", ref res, null);
                return res;
            }
            set 
            {
                RegHelpers.SaveRegistryString("MCPortfolio", "DefaultDataFeed", value );            
            }
        }

        /// <summary>
        /// Serializes the same snapshot object that SerializeState returns and hands back the
        /// memory stream's underlying buffer.
        /// </summary>
        public Byte[] Serialize()
        {
            details.SerializeHelper helper = this._get_serialize_state();
            MemoryStream ms = new MemoryStream();
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(ms, helper);
            return ms.GetBuffer();
        }

        public virtual Object SerializeState
        {
            get
            {
                return this._get_serialize_state();
            }
        }

        // PortfolioManagerHostEx implementation
        unsafe details.PortfolioManagerImpl* PortfolioManagerHostEx.Implementator()
        {
            // Returns the raw native pointer held by m_impl; it stops being valid once
            // destroy_owned resets the wrapper.
            return cli_auto_ptr.PortfolioManagerImplPtr.op_PointerDereference(m_impl);
        }

        // implementation for internal resolutions resolve operations       
        public void OnResolved(Boolean _success)
        {
            // On failure, automated trading is switched off with code 0 before the calculation
            // error is raised.
            if (_success)
            {
                m_at_rt.Update();
            }
            else
            {
                OnSwitchedAT(0);
                OnCalcError();
            }
        }

        public IEnvironment Environment
        {
            get { return m_environment; }
        }

        IStrategiesColl_inner PortfolioManagerHost.StrategyColl
        {
            get
            {
                return m_strategies;
            }
        }

        /// <summary>
        /// Saves the symbol's data feed as the registry default, then replaces the defaults. The
        /// session type is reset only after the new defaults are in place.
        /// </summary>
        void PortfolioManagerHost.UpdateDefaultSymbolInfo(PMAdapterInterface.portfolio.Instrument symbol)
        {
            PortfolioManager.DefaultDataFeed = symbol.DataFeed;
            m_default_sym_info.Defaults = symbol;
            m_default_sym_info.ResetSessionType();
        }
 
        /// <summary>
        /// Portfolio properties are applied before symbol settings.
        /// </summary>
        void PortfolioManagerHost.ApplyResolveParams()
        {
            this._apply_portfolio_properties();
            this._apply_symbols_settings();
        }

        private void _bind_generators()
        {
            IEventsGeneratorsFactory factory = m_environment.EventsGenerators;
            m_results_change = factory.GetGenerator(EventsID.ePortfolioRecalc);
        }

        /// <summary>
        /// The nested finally blocks make base.Dispose and the pointer wrapper's Dispose run even
        /// if an earlier step throws. With _disposing false nothing is released here.
        /// </summary>
        protected virtual void Dispose( Boolean _disposing )
        {
            if (_disposing)
            {
                try
                {
                    this.destroy_owned();
                }
                finally
                {
                    try
                    {
                        base.Dispose();
                    }
                    finally
                    {
                        this.m_impl.Dispose();
                    }
                }
            }
        }

        public sealed override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

namespace old_serialize
    {
        // old serializer code 

        class CPortfolioManager
        {
            private PortfolioManagerHostEx m_host;

            public CPortfolioManager(PortfolioManagerHostEx _host)
            {
                m_host = _host;
            }

            /// <summary>
            /// When the symbol is not empty, its exchange, category, resolution, field type,
            /// session type and volume type are overwritten in the passed SymbolInfo itself from
            /// the default symbol. An empty symbol is wrapped unchanged, and either way a new
            /// Instrument is built from it.
            /// </summary>
            static private PMAdapterInterface.portfolio.Instrument set_symbol_info(SymbolInfo _symbol, SymbolInfo _def_symbol)
            {
                if (!_symbol.Empty)
                {
                    _symbol.Exchange_ = _def_symbol.Exchange_;
                    _symbol.Category_ = _def_symbol.Category_;
                    _symbol.Resolution_ = _def_symbol.Resolution_;
                    _symbol.FieldType_ = _def_symbol.FieldType_;
                    _symbol.SessionType_ = _def_symbol.SessionType_;
                    _symbol.VolumeType_ = _def_symbol.VolumeType_;
                }

                global::PMAdapterInterface.portfolio.Instrument res_symbol = new PMAdapterInterface.portfolio.Instrument(_symbol);

                return res_symbol;
            }
        };
    }
}
