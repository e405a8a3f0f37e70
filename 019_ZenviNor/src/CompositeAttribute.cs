/// <summary>
/// Wraps a list-valued coded value and sorts its items: the primary and secondary marker objects,
/// matched by reference, set two flags, and any other item is turned into a length that GetSource
/// returns.
/// </summary>
internal sealed class CompositeAttribute : TypedWrapper
{
    private readonly CssLength source;
    private readonly bool hasPrimary;
    private readonly bool hasSecondary;

    private CompositeAttribute(CodedValue win)
      : base(win)
    {
        foreach (CodedValue obj in (NodeList) win)
        {
            if (ReferenceEquals(StyleCatalog.Primitives2.PrimaryMarker, obj))
                hasPrimary = true;
            else if (ReferenceEquals(StyleCatalog.Primitives2.SecondaryMarker, obj))
                hasSecondary = true;
            else
                source = CssLength.FromAny(obj);
        }
    }

    internal static CompositeAttribute Create(CodedValue e) => new CompositeAttribute(e);

    public CssLength GetSource() => source;

    public bool HasPrimary() => hasPrimary;

    public bool HasSecondary() => hasSecondary;
}
