/// <summary>
/// Holds a start and an end length taken from one value.
/// </summary>
internal sealed class DualAnchorBox : ValueNodeBase
{
    private CssLength start;
    private CssLength end;

    private DualAnchorBox(ValueBase value) : base(value)
    {
        // One length is parsed from the node and stored in both fields, so Start and End always
        // return the same length.
        CssLength length = CssLength.FromCssValueOrKeyword(GetNode());
        end = length;
        start = length;
    }

    /// <summary>
    /// Creates the box for the given value.
    /// </summary>
    internal static DualAnchorBox Create(ValueBase value)
    {
        return new DualAnchorBox(value);
    }

    /// <summary>
    /// Gets the start length.
    /// </summary>
    public CssLength Start()
    {
        return start;
    }

    /// <summary>
    /// Gets the end length.
    /// </summary>
    public CssLength End()
    {
        return end;
    }
}
