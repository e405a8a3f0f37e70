/// <summary>
/// Describes a CSS property whose keyword values come from a fixed three-entry map, whose default
/// is auna and which child elements inherit. The static constructor builds the map once, and every
/// instance shares it.
/// </summary>
internal sealed class BackgroundOriginProperty : PropertyBase
{
    private static NamedDictionary<ValueCodeBase> valueMap;
    static BackgroundOriginProperty()
    {
        valueMap = new NamedDictionary<ValueCodeBase>();
        // Each entry pairs a keyword string with a shared value object. GetValueMap returns this
        // same dictionary, not a copy, so a change made through it affects every instance.
        valueMap.Set(StringTable.GetString(1522927216), CssValues.CssValueSet.aumz);
        valueMap.Set(StringTable.GetString(1522927203), CssValues.CssValueSet.auna);
        valueMap.Set(StringTable.GetString(1522927197), CssValues.CssValueSet.aunb);
    }

    public BackgroundOriginProperty() : base()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetPropertyName()
    {
        return StringTable.GetString(1522947483);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 GetOrigin()
    {
        return CssProperty2.BackgroundOrigin;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInherited()
    {
        return true;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.auna;
    }

    public override NamedDictionary<ValueCodeBase> GetValueMap()
    {
        return valueMap;
    }
}
