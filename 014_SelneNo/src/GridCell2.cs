/// <summary>
/// Reads grid cell properties through the inherited GetFont lookup over the rules passed to Create,
/// the only way to build one because the constructor is private.
/// </summary>
internal sealed class GridCell2 : StyleResolverBase
{
    private GridCell2(CssPropertyRules rules) : base(rules)
    {
    }

    internal static GridCell2 Create(CssPropertyRules rules)
    {
        return new GridCell2(rules);
    }

    public int GetColumnSpan()
    {
        return (int)this.GetFont(CssProperty2.GridColumnspan).GetValue();
    }

    public CssLength GetColumnSizing()
    {
        return this.GetFont(CssProperty2.GridColumnsizing);
    }
}
