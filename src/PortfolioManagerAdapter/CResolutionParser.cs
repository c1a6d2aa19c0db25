/*
 * Turns a resolution string made of a size and a type word into a PowerLanguage.Resolution and
 * stores it on the instrument. It also supplies the tab-aware tokenizer and the integer size
 * reader that CChartTypeParser inherits. A null or empty string leaves the instrument's resolution
 * unchanged. Malformed input throws UnparsedResolutionException, and check_range validates the
 * assembled value before it is stored.
 */
using System;

namespace PortfolioManagerAdapter
{
  partial class CResolutionParser : CBaseParser
  {
    public override void Parse(string _string, 
                                    ref PMAdapterInterface.portfolio.Instrument _symbol)
    {
      if (!string.IsNullOrEmpty(_string))
      {
        string[] tokens;

        tokens = tokenize_string(_string);
        // Exactly two tokens are required, the size first and the type word second; "5 x y" or a
        // lone "5" is rejected.
        if (2 != tokens.Length)
        {
          throw new UnparsedResolutionException();
        }

        int res_type;
        PowerLanguage.Resolution res = new PowerLanguage.Resolution();

        // get_resolution_size throws on non-numeric text, so a bad size fails before the type word
        // is looked at.
        res.Size = (uint)get_resolution_size(tokens[0]);
        string unparsed_res_type = tokens[1];

        res_type = new CResolutionHelper().GetResolutionTypeFromString(unparsed_res_type);

        // The helper returns 0 for an unrecognized type word.
        if (0 == res_type)
        {
          throw new UnparsedResolutionException();
        }

        res.Type = (PowerLanguage.EResolution)res_type;

        check_range(res);

        _symbol.Resolution = res;
      }//_string is not empty
    }//parse function

    private void fire_error_in_resolution_string()
    {
      throw new UnparsedResolutionException();
    }

    private PowerLanguage.EResolution get_resolution_type(string unparsed_res_type)
    {
      int res_type = new CResolutionHelper().GetResolutionTypeFromString(unparsed_res_type);
      if (0 == res_type)
      {
        throw new UnparsedResolutionException();
      }
      //else
      return (PowerLanguage.EResolution)res_type;
    }

    protected string[] tokenize_string(string _string)
    {
      // Tabs become spaces so both act as separators. RemoveEmptyEntries then drops the gaps left
      // by repeated separators, so "5\t\tx" splits into "5" and "x".
      _string = _string.Replace("\t", " ");//to avoid separation by tabulator
      _string = _string.Trim(new char[] { ' ' });
      return _string.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
    }

    protected int get_resolution_size(string unparsed_res_size)
    {
      int res_size = 0;
      try
      {
        // A FormatException for non-numeric text becomes UnparsedResolutionException.
        // Convert.ToInt32 returns 0 for null, and digits too large for int raise
        // OverflowException, which this catch does not handle.
        res_size = Convert.ToInt32(unparsed_res_size);
      }
      catch (System.FormatException)
      {
        throw new UnparsedResolutionException();
      }

      return res_size;
    }
  }
}
