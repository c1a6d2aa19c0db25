using System;
using System.Collections.Generic;

namespace PortfolioManagerAdapter
{
  class CSymbolInfoParser : CBaseParser
  {
    private List<CBaseParser> m_parsers;

    public CSymbolInfoParser(portfolio.PortfolioManagerHost _host) : base(_host)
    {
      m_parsers = new List<CBaseParser> { new CSymbolNameParser(_host), new CResolutionParser(_host), new CChartTypeParser(_host) };
    }

    /// <summary>
    /// Each parser gets the token at its own index. Every parser runs even after a failure, and
    /// only the last SymbolParseException is rethrown.
    /// </summary>
    public override void Parse(string _string,
                                     ref PMAdapterInterface.portfolio.Instrument _symbol)
    {
      string[] tokens = prepare_tokens(_string);

      SymbolParseException occured_exception = null;
      foreach (CBaseParser parser in m_parsers)
      {
        try
        {
          // IndexOf assumes each parser appears only once in m_parsers.
          parser.Parse(tokens[m_parsers.IndexOf(parser)], ref _symbol);
        }
        catch (SymbolParseException ex)
        {
          occured_exception = ex;
        }
      }//for each

      if (null != occured_exception)
      {
        throw occured_exception;
      }
    }

    /// <summary>
    /// Splits "name(resolution)charttype" into tokens 0..2. Without '(' the whole string stays in
    /// token 0 and the rest stay null.
    /// </summary>
    private string[] prepare_tokens(string _string_4_parse)
    {
      string[] tokens = new string[m_parsers.Count];

      // Token 0 starts as the full string, so input with no '(' is taken as a bare name.
      tokens[0] = _string_4_parse;
      int state = 0, start_pos = -1;
      int i = 0, length = 0;
      int len = _string_4_parse.Length;

      if (0 < len)
      {
        do 
        {
          switch (state)
          {
            case 0:
              if ('(' == _string_4_parse[i])
              {
                // start_pos is -1 here, so this takes the first length characters, which is the
                // text before '('.
                tokens[0] = _string_4_parse.Substring(start_pos + 1, length);
                state = 1;
                start_pos = i;
                length = 0;
              }
              break;
            case 1:
              break;
          }//switch

          if ((1 == state) && (')' == _string_4_parse[i]))
          {//end of resolution string
            // length counts from '(' up to ')', so length - 1 is the length of the text between
            // them. For "A(5 min)" that is "5 min".
            tokens[1] = _string_4_parse.Substring(start_pos + 1, length - 1);
            if (_string_4_parse.Length > (i - 1))
            {//chart type defined
              // Whatever follows ')' becomes the chart type text. This may be an empty string.
              tokens[2] = _string_4_parse.Substring(i + 1);
            }//if
            break;
          }//if

          ++i;
          ++length;
        } while (i < len);
      }

      for (i = 0; i < tokens.Length; ++i)
      {
        if (!string.IsNullOrEmpty(tokens[i]))
        {
          tokens[i] = tokens[i].Trim();
        }
      }//for
      return tokens;
    }//function
  }//class
}//namespace
