/// <summary>
/// Describes a non-inherited property whose accepted keywords are five StringTable strings, each
/// mapped once in the static constructor to a CssValueSet code. ValueMap hands out that one shared
/// dictionary, so every instance sees the same entries.
/// </summary>
internal sealed class PageBreakAfterProperty : PropertyBase
{
    private static NamedDictionary<ValueCodeBase> valueMap;

    static PageBreakAfterProperty()
    {
        valueMap = new NamedDictionary<ValueCodeBase>();
        valueMap.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.auad);
        valueMap.Set(StringTable.GetString(1522927183), CssValues.CssValueSet.auhi);
        valueMap.Set(StringTable.GetString(1522927154), CssValues.CssValueSet.auhj);
        valueMap.Set(StringTable.GetString(1522928303), CssValues.CssValueSet.auai);
        valueMap.Set(StringTable.GetString(1522928272), CssValues.CssValueSet.auam);
    }

    public PageBreakAfterProperty()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string PropertyName()
    {
        return StringTable.GetString(1522936416);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 PropertyId()
    {
        return CssProperty2.PageBreakAfter;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInherited()
    {
        return false;
    }

    /// <summary>
    /// The default, auad, is also the code mapped to the first keyword in the dictionary.
    /// </summary>
    public override ValueCodeBase DefaultValue()
    {
        return CssValues.CssValueSet.auad;
    }

    public override NamedDictionary<ValueCodeBase> ValueMap()
    {
        return valueMap;
    }
}
