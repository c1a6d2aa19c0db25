using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using PMAdapterInterface.environment;
using PMAdapterInterface.portfolio;
using cli_auto_ptr;
using PortfolioManagerAdapter.portfolio.commands;
using PortfolioManagerAdapter.portfolio.details;

namespace PortfolioManagerAdapter.portfolio
{
    public partial class PortfolioManager
    {
        private String m_pmm_signal;

        /// <summary>
        /// A new portfolio: one default strategy and default settings.
        /// </summary>
        public PortfolioManager(IEnvironment _environment)
            : this(_environment, null)
        {
        }

        /// <summary>
        /// Restores a portfolio from the bytes that Serialize wrote; null bytes give a new one.
        /// </summary>
        public unsafe PortfolioManager(IEnvironment _environment, Byte[] _data)
        {
            m_environment = _environment;
            m_impl = new PortfolioManagerImplPtr(create_impl());

            Boolean success = false;
            try
            {
                details.SerializeHelper info = null;
                if (null != _data)
                {
                    info = (details.SerializeHelper)new BinaryFormatter().Deserialize(new MemoryStream(_data));
                }

                m_symbols_common = (null != info) ? info.m_symbols_common : new SymbolsCommonSettings();
                m_portfolio_properties = (null != info) ? info.m_portfolio_properties : new PortfolioProperties();
                m_default_sym_info = (null != info) ? info.m_default_sym_info : new DefaultSymbolInfo();
                m_pmm_signal = (null != info) ? (String)from_bytes(info.m_composite_strategy) : null;
                m_strategies = new StrategiesColl(this, (null != info) ? info.m_strategies : null);
                m_resolutionPlugins = new ResolutionPluginsImpl();
                m_at_rt = new PortfolioATRTImpl();
                m_cmd_coll = new CommandsCollection(this);
                _bind_generators();
                success = true;
            }
            finally
            {
                if (!success)
                {
                    Dispose(true);
                }
            }
        }

        /// <summary>
        /// The native portfolio keeps handles back to this manager and to its environment; they are
        /// freed by delete_portfolio_impl.
        /// </summary>
        private unsafe details.PortfolioManagerImpl* create_impl()
        {
            details.PortfolioManagerImpl* impl = (details.PortfolioManagerImpl*)Marshal.AllocHGlobal(sizeof(details.PortfolioManagerImpl));
            Module1.AllocPortfolioManagerHandle(&impl->m_manager, this);
            Module1.AllocEnvironmentHandle(&impl->m_environment);
            Module1.SetEnvironmentHandle(&impl->m_environment, m_environment);
            return impl;
        }

        private details.SerializeHelper _get_serialize_state()
        {
            return new details.SerializeHelper(m_symbols_common, m_portfolio_properties, m_default_sym_info,
                                               m_strategies.serialize_info(), to_bytes(m_pmm_signal), null);
        }

        internal static Byte[] to_bytes(Object _value)
        {
            MemoryStream ms = new MemoryStream();
            new BinaryFormatter().Serialize(ms, _value ?? String.Empty);
            return ms.ToArray();
        }

        internal static Object from_bytes(Byte[] _data)
        {
            Object value = new BinaryFormatter().Deserialize(new MemoryStream(_data));
            return String.Empty.Equals(value) ? null : value;
        }

        /// <summary>
        /// The host's data server makes the switch; a refused switch raises ChangeServerModeException.
        /// </summary>
        private unsafe void _apply_data_server_mode(DataServerMode _mode)
        {
            ItsServerPtr server;
            Module1.CreateInstance(&server, null, null, 1u);
            if (!Module1.GetServer(&server)->SwitchMode(_mode))
            {
                throw new ChangeServerModeException();
            }
        }

        /// <summary>
        /// Hands the portfolio properties to the host's calculation engine.
        /// </summary>
        private unsafe void _apply_portfolio_properties()
        {
            IPortfolioPropertiesPtr properties;
            create_host_object(&properties, "IPortfolioProperties");
            Module1.GetPortfolioProperties(&properties)->Apply(m_portfolio_properties);
        }

        /// <summary>
        /// Hands the portfolio-wide symbol settings to the host's calculation engine.
        /// </summary>
        private unsafe void _apply_symbols_settings()
        {
            ISymbolsPropertiesPtr settings;
            create_host_object(&settings, "ISymbolsProperties");
            Module1.GetSymbolsProperties(&settings)->Apply(m_symbols_common);
        }

        /// <summary>
        /// Fills the symbol from the host's symbol dictionary; false when the name is unknown.
        /// </summary>
        unsafe Boolean PortfolioManagerHost.FindSymbol(ref Instrument _symbol_info)
        {
            ImcUniversalParserPtr parser;
            create_host_object(&parser, "ImcUniversalParser");
            return Module1.GetUniversalParser(&parser)->ParseSymbol(ref _symbol_info);
        }

        unsafe Boolean PortfolioManagerHost.IsSymbolExist(Instrument _symbol_info)
        {
            ImcUniversalParserPtr parser;
            create_host_object(&parser, "ImcUniversalParser");
            return Module1.GetUniversalParser(&parser)->SymbolExists(_symbol_info);
        }

        /// <summary>
        /// Fills the holder with the host's COM object of that interface.
        /// </summary>
        private static unsafe void create_host_object(void* _holder, String _interface)
        {
            int hr = HostStubs.ComServers.CreateInstance(_holder, _interface);
            if (hr < 0)
            {
                Module1._com_issue_error(hr);
            }
        }

        /// <summary>
        /// Currency settings are part of the portfolio properties, so applying them is that step.
        /// </summary>
        void PortfolioManagerHost.ApplyCurrency()
        {
            this._apply_portfolio_properties();
        }
    }
}
