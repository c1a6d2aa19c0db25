/*
 * Checks CSymbolInfoParser, which fills an Instrument from text of the form name(size unit)
 * followed by a chart type. It also checks CResolutionHelper.SymbolInfo2String, which writes that
 * text back.
 */
using HostStubs;
using PMAdapterInterface.portfolio;
using PortfolioManagerAdapter;
using PortfolioManagerAdapter.portfolio;
using PowerLanguage;
using Xunit;

public class ParserTests
{
    /// <summary>
    /// Adds MSFT to SymbolDictionary on every call so that the name parses. Each parse uses a fresh
    /// PortfolioManager and a default Instrument.
    /// </summary>
    private static Instrument Parse(string text)
    {
        SymbolDictionary.Add("MSFT");
        var symbol = new Instrument();
        new CSymbolInfoParser(new PortfolioManager(new HostEnvironment())).Parse(text, ref symbol);
        return symbol;
    }

    [Fact]
    public void TextFillsNameResolutionAndChartTypeAndIsWrittenBack()
    {
        Instrument symbol = Parse("MSFT(5 minute)Regular");

        Assert.Equal("MSFT", symbol.Name);
        Assert.Equal(EResolution.Minute, symbol.Resolution.Type);
        Assert.Equal(5u, symbol.Resolution.Size);
        Assert.Equal(0, symbol.ChartType);
        // The written-back text parses to an equal symbol, and the plural "minutes" is accepted
        // too.
        Assert.Equal(symbol, Parse(new CResolutionHelper().SymbolInfo2String(symbol)));
        Assert.Equal(symbol, Parse("MSFT(5 minutes)"));
    }

    [Fact]
    public void UnknownPartsRaiseTheirExceptions()
    {
        // Each part that fails has its own exception: an unknown name, a size given in words or as
        // zero, or an unknown chart type.
        Assert.Throws<UnparsedSymbolNameException>(() => Parse("XYZ"));
        Assert.Throws<UnparsedResolutionException>(() => Parse("MSFT(five minute)"));
        Assert.Throws<UnparsedResolutionException>(() => Parse("MSFT(0 minute)"));
        Assert.Throws<UnparsedChartTypeException>(() => Parse("MSFT(5 minute)Kagi"));
    }
}
