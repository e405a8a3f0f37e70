/// <summary>
/// A fluent builder that collects a left style and a right style, each with an optional second
/// style, plus four include flags, and passes them all to a new PkcsStore in Build. By default the
/// left and right styles come from StyleKeys, the start and end flags are true, the header and
/// footer flags are false, and the second styles are null. Each setter returns the builder so calls
/// can be chained.
/// </summary>
internal sealed class FormatOptionsBuilder
{
    private ItemKey2 secondLeftStyle;
    private ItemKey2 secondRightStyle;
    private bool includeHeaders;
    private bool includeFooters;

    public FormatOptionsBuilder()
    {
    }

    public PkcsStore Build()
    {
        // The arguments interleave styles and flags: left pair, right pair, then headers, footers,
        // start and end.
        return new PkcsStore(leftStyle, secondLeftStyle, rightStyle, secondRightStyle, includeHeaders, includeFooters, includeStart, includeEnd);
    }

    /// <summary>
    /// Setting a single left style clears the second one, so whichever of SetLeftStyle and
    /// SetLeftStyles runs last decides both.
    /// </summary>
    public FormatOptionsBuilder SetLeftStyle(ItemKey2 style)
    {
        leftStyle = style;
        secondLeftStyle = null;
        return this;
    }

    public FormatOptionsBuilder SetLeftStyles(ItemKey2 style, ItemKey2 secondStyle)
    {
        leftStyle = style;
        secondLeftStyle = secondStyle;
        return this;
    }

    public FormatOptionsBuilder SetIncludeEnd(bool value)
    {
        includeEnd = value;
        return this;
    }

    /// <summary>
    /// Like SetLeftStyle, this clears any second right style set earlier.
    /// </summary>
    public FormatOptionsBuilder SetRightStyle(ItemKey2 style)
    {
        rightStyle = style;
        secondRightStyle = null;
        return this;
    }

    public FormatOptionsBuilder SetRightStyles(ItemKey2 style, ItemKey2 secondStyle)
    {
        rightStyle = style;
        secondRightStyle = secondStyle;
        return this;
    }

    public FormatOptionsBuilder SetIncludeStart(bool value)
    {
        includeStart = value;
        return this;
    }

    public FormatOptionsBuilder SetIncludeFooters(bool value)
    {
        includeFooters = value;
        return this;
    }

    public FormatOptionsBuilder SetIncludeHeaders(bool value)
    {
        includeHeaders = value;
        return this;
    }


    private ItemKey2 leftStyle = StyleKeys.StyleKey151;
    private ItemKey2 rightStyle = StyleKeys.StyleKey148;
    private bool includeStart = true;
    private bool includeEnd = true;
}
