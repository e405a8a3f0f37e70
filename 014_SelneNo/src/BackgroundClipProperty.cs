/// <summary>
/// Describes one CSS property to the style system. The static constructor fills one shared
/// name-to-value map with three keyword entries, once per process. The overrides report the
/// property's CSS name, its CssProperty2 code, that it is inherited, a default equal to the first
/// mapped value, and the map itself.
/// </summary>
internal sealed class BackgroundClipProperty : PropertyBase
{
    static NamedDictionary<ValueCodeBase> valueMap;

    static BackgroundClipProperty()
    {
        valueMap = new NamedDictionary<ValueCodeBase>();
        valueMap.Set(StringTable.GetString(1522927216), CssValues.CssValueSet.aumz);
        valueMap.Set(StringTable.GetString(1522927203), CssValues.CssValueSet.auna);
        valueMap.Set(StringTable.GetString(1522927197), CssValues.CssValueSet.aunb);
    }

    public override string GetCssName()
    {
        return StringTable.GetString(1522947501);
    }

    public override CssProperty2 GetClipMode()
    {
        return CssProperty2.BackgroundClip;
    }

    public override bool IsInherited()
    {
        return true;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.aumz;
    }

    public override NamedDictionary<ValueCodeBase> GetValueMap()
    {
        return valueMap;
    }
}
