/*
 * Parses the chart-type part of an instrument string into Instrument.ChartType, reusing the
 * tokenizer and size reader of its CResolutionParser base. An empty string gives the regular chart
 * type, and a single recognized token gives the helper's code. Anything else throws
 * UnparsedChartTypeException.
 */
namespace PortfolioManagerAdapter
{
  class CChartTypeParser : CResolutionParser
  {
    public CChartTypeParser(portfolio.PortfolioManagerHost _host) : base(_host)
    {
    }

    public override void Parse(string _string,
                                    ref PMAdapterInterface.portfolio.Instrument _symbol)
    {
      if (string.IsNullOrEmpty(_string))
      {
        _symbol.ChartType = CResolutionHelper.ctRegular;
        return;
      }
      //else

      string[] tokens = tokenize_string(_string);

      CResolutionHelper res_helper = new CResolutionHelper();

      if (tokens.Length == 1)//simple chart type
      {
        int chart_type = res_helper.GetChartTypeFromString(tokens[0]);
        // The helper returns a negative code for a token it does not recognize.
        if (0 > chart_type)
        {
          throw new UnparsedChartTypeException();
        }
        _symbol.ChartType = chart_type;
        return;
      }
      //else
      throw new UnparsedChartTypeException();
    }

    /// <remarks>complex chart type</remarks>
    /// <returns>line break number</returns>
    private int parseLineBreak(string[] _tokens)
    {
      // Needs three tokens: a count, then two words that the helper maps to ctLineBreak when
      // joined by one space. The count must lie in 2..99999, otherwise -1 is returned. A
      // non-numeric count throws from get_resolution_size instead of returning -1.
      if (3 == _tokens.Length)
      {
        CResolutionHelper res_helper = new CResolutionHelper();

        string line_break_type = _tokens[1] + " " + _tokens[2];
        if (res_helper.GetChartTypeFromString(line_break_type) == CResolutionHelper.ctLineBreak)
        {
          int res = get_resolution_size(_tokens[0]);
          if ((res >= 2) && (res <= 99999))//according to manual
          {
            return res;
          }
        }//if
      }
      return -1;
    }

    private void fire_error_in_chart_type_string()
    {
      throw new UnparsedChartTypeException();
    }
  }
}
