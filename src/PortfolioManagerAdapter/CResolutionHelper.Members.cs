using System;

namespace PortfolioManagerAdapter
{
    partial class CResolutionHelper
    {
        /// <summary>
        /// Writes the text that CSymbolInfoParser reads: "Name(Size Type)ChartType", or the bare
        /// name when the symbol has no resolution.
        /// </summary>
        public String SymbolInfo2String(String _name, Int32 _res_type, Int32 _res_size, Int32 _chart_type,
                                        Int32 _price_scale, Int32 _min_move, String _plugin_info, String _plugin_params)
        {
            if (0 == _res_type)
            {
                return _name;
            }
            return _name + "(" + _res_size + " " + GetStringFromResolutionCode(_res_type) + ")" +
                   GetStringFromChartTypeCode(_chart_type);
        }
    }
}
