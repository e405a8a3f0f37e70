/// <summary>
/// A glyph source that never returns any elements.
/// </summary>
internal sealed class EmptyElementSource : IGlyphSource
{
    private IReportBuilder builder;

    public EmptyElementSource(IReportBuilder builder)
    {
        this.builder = builder;
    }

    /// <summary>
    /// Each call returns a new empty array rather than null, so callers can loop over the result.
    /// </summary>
    public ResourceDescriptor[] GetGlyphs(ElementQuery query)
    {
        return new ResourceDescriptor[0];
    }
}
