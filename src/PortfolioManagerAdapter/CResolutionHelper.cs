/*
 * Maps between numeric resolution and chart-type codes and their display names, using two sorted
 * lists filled by the instance constructor. The static constructor sets the three chart-type code
 * fields first, so the instance constructor keys the chart-type list by 0, 7 and 8. String-to-code
 * lookups scan each list without regard to case and return a sentinel on a miss. Code-to-string
 * lookups throw on an unknown code.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PMAdapterInterface;
using PMAdapterInterface.environment;
using PortfolioManagerAdapter.portfolio.details;
using SimplesNET;

namespace PortfolioManagerAdapter
{
    partial class CResolutionHelper
    {
        public static int ctRegular;
        public static int ctLineBreak;
        public static int ctHeikenAshi;

        public CResolutionHelper()
        {
            m_resolutions_vs_codes[1] = "Tick";
            m_resolutions_vs_codes[9] = "Second";
            m_resolutions_vs_codes[2] = "Minute";
            m_resolutions_vs_codes[3] = "Hour";
            m_resolutions_vs_codes[4] = "Day";
            m_resolutions_vs_codes[5] = "Week";
            m_resolutions_vs_codes[6] = "Month";
            m_resolutions_vs_codes[7] = "Year";
            m_resolutions_vs_codes[8] = "Contract";
            m_resolutions_vs_codes[10] = "Quarter";
            m_resolutions_vs_codes[11] = "Point";
            m_resolutions_vs_codes[12] = "Change";
            m_resolutions_vs_codes[13] = "Point(original)";

            m_chart_type_vs_codes[CResolutionHelper.ctRegular] = "Regular";
            m_chart_type_vs_codes[CResolutionHelper.ctLineBreak] = "Line Break";
            m_chart_type_vs_codes[CResolutionHelper.ctHeikenAshi] = "Heikin-Ashi";
        }

        /// <summary>
        /// Runs before any instance constructor, so the values set here are the keys used when
        /// m_chart_type_vs_codes is filled. Changing these public fields later only affects
        /// instances built afterwards.
        /// </summary>
        static CResolutionHelper()
        {
            ctHeikenAshi = 8;
            ctLineBreak = 7;
            ctRegular = 0;
        }

        /// <summary>
        /// Matches the name exactly or with a trailing "s", ignoring case, so "minutes" and
        /// "MINUTE" both give 2. The sorted list iterates in key order, 1 through 13. Null or
        /// unknown input returns 0, which is not a resolution key.
        /// </summary>
        public Int32 GetResolutionTypeFromString(String _resolution_type_as_string)
        {
            foreach (KeyValuePair<Int32, String> pair in m_resolutions_vs_codes)
            {
                if(0 == StringComparer.OrdinalIgnoreCase.Compare(_resolution_type_as_string, pair.Value) ||
                   0 == StringComparer.OrdinalIgnoreCase.Compare(_resolution_type_as_string, pair.Value + "s"))
                    return pair.Key;                    
            }

            return 0;
        }

        /// <summary>
        /// Plural forms are not accepted here. A miss returns -1 because 0 is the Regular key.
        /// </summary>
        public Int32 GetChartTypeFromString(String _chart_type_as_string)
        {
            foreach (KeyValuePair<Int32, String> pair in m_chart_type_vs_codes)
            {
                if (0 == StringComparer.OrdinalIgnoreCase.Compare(_chart_type_as_string, pair.Value))
                    return pair.Key;
            }

            return -1;
        }

        /// <summary>
        /// Inverse of GetResolutionTypeFromString for known codes. The 0 that method returns on a
        /// miss throws UnparsedResolutionException here.
        /// </summary>
        public String GetStringFromResolutionCode(Int32 _resolution_code)
        {
            String res_str = "";

            if (!m_resolutions_vs_codes.TryGetValue(_resolution_code, out res_str))
            {
                throw new UnparsedResolutionException();
            }

            return res_str;
        }

        public String GetStringFromChartTypeCode(Int32 _chart_type)
        {
            String chart_res_str = "";

            if (!m_chart_type_vs_codes.TryGetValue(_chart_type, out chart_res_str)) 
            {
                throw new UnparsedChartTypeException();
            }

            return chart_res_str;              
        }

        public String SymbolInfo2String( PMAdapterInterface.portfolio.Instrument _symbol )
        {            
            return SymbolInfo2String(_symbol.Name,
                                     (Int32)_symbol.Resolution.Type, (Int32)_symbol.Resolution.Size,
                                     _symbol.ChartType, (Int32)_symbol.PriceScale, (Int32)_symbol.MinMove,
                                     _symbol.PluginInfo, _symbol.PluginParams);
        }

        SortedList<Int32, String> m_resolutions_vs_codes = new SortedList<Int32, String>();
        SortedList<Int32, String> m_chart_type_vs_codes = new SortedList<Int32, String>();
    }
}
