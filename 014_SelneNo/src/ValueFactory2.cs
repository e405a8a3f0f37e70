/// <summary>
/// Picks a glyph source for a report builder: a TrueTypeFont gets a FontNameProvider and anything
/// else an EmptyElementSource, and CreateWrapper always returns an EmptyElementSource.
/// CreateOptionalValue returns an Os2TableBuilder for a TrueTypeFont and null otherwise.
/// </summary>
internal sealed class ValueFactory2
{
    public static IGlyphSource CreateValue(IReportBuilder source)
    {
        if (source is TrueTypeFont)
        {
            return new FontNameProvider(source as TrueTypeFont);
        }

        return new EmptyElementSource(source);
    }

    internal static IGlyphSource CreateWrapper(IReportBuilder source)
    {
        return new EmptyElementSource(source);
    }

    public static IReset CreateOptionalValue(IReportBuilder source)
    {
        if (source is TrueTypeFont)
        {
            return new Os2TableBuilder(source as TrueTypeFont);
        }

        return null;
    }
}
