/// <summary>
/// Describes a non-inherited CSS page-break property whose two keyword names map to Avoid and Auto,
/// with Auto as the default. The keyword map is built once in the static constructor, and every
/// instance returns that same map, so a change made through GetValueMap is seen by all of them.
/// </summary>
internal sealed class PageBreakInsideRule : PropertyBase
{
    private static NamedDictionary<ValueCodeBase> valueMap;

    static PageBreakInsideRule()
    {
        valueMap = new NamedDictionary<ValueCodeBase>();
        valueMap.Set(StringTable.GetString(1522927154), CssValues.CssValueSet.Avoid);
        valueMap.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.Auto);
    }

    public PageBreakInsideRule()
    {
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return StringTable.GetString(1522936369);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.PageBreakInside;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override bool IsInherited()
    {
        return false;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.Auto;
    }

    public override NamedDictionary<ValueCodeBase> GetValueMap()
    {
        return valueMap;
    }
}
