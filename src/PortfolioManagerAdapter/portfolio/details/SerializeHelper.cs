/*
 * Bundles the portfolio state that PortfolioManager.Serialize hands to BinaryFormatter: common
 * symbol settings, portfolio properties, the default symbol, the strategies snapshot, and two byte
 * arrays carried as opaque blobs. The constructor only stores its arguments. Because the class is
 * marked serializable, BinaryFormatter walks every field, so each field's type must be
 * serializable too or the call throws SerializationException.
 */
using System;
using PortfolioManagerAdapter.portfolio;
using PortfolioManagerAdapter.portfolio.details;
using PortfolioManagerAdapter.helpers.NativeWrappers;
using PMAdapterInterface;
using PMAdapterInterface.portfolio;
using PortfolioCommon;

namespace PortfolioManagerAdapter.portfolio.details
{
    [Serializable()]
    class SerializeHelper
    {
        public SerializeHelper(SymbolsCommonSettings _settings, PortfolioProperties _pproperties, DefaultSymbolInfo _pDefSymbol, StrategiesColl.SerializeHelper _strategies, byte[] _composite_strategy, Byte[] _raw_optimizer)
        {
            m_symbols_common = _settings;
            m_portfolio_properties = _pproperties;
            m_default_sym_info = _pDefSymbol;
            m_strategies = _strategies;
            m_composite_strategy = _composite_strategy;
            m_raw_optimizer = _raw_optimizer;
        }

        public SymbolsCommonSettings m_symbols_common;
        public PortfolioProperties m_portfolio_properties;
        public DefaultSymbolInfo m_default_sym_info;
        public StrategiesColl.SerializeHelper m_strategies;
        public Byte[] m_composite_strategy;
        public Byte[] m_raw_optimizer;
    }
}
