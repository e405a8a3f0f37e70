/// <summary>
/// Holds the IStringLookup and IPlotBuilder given to the constructor and returns them unchanged as
/// the first and second items of the pair. Neither is checked for null.
/// </summary>
internal sealed class FormatReader2 : IPairProvider
{
    private IStringLookup lookup;

    private IPlotBuilder plotBuilder;

    public FormatReader2(IStringLookup lookup, IPlotBuilder plotBuilder)
    {
        this.lookup = lookup;
        this.plotBuilder = plotBuilder;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public IStringLookup GetFirst()
    {
        return lookup;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public IPlotBuilder GetSecond()
    {
        return plotBuilder;
    }
}
