/// <summary>
/// Describes the SpeakPunctuation CSS property. The static value map holds two named keywords that
/// map to Code and None, the default value is None, and IsDefaultEnabled returns true. The static
/// constructor builds the map once, and every GetValueMap call returns that same instance.
/// </summary>
internal sealed class PunctuationSettingMap : PropertyBase
{
    private static NamedDictionary<ValueCodeBase> valueMap;

    static PunctuationSettingMap()
    {
        valueMap = new NamedDictionary<ValueCodeBase>();
        valueMap.Set(StringTable.GetString(1522938195), CssValues.CssValueSet.Code);
        valueMap.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.None);
    }

    public override string GetPunctuationSettingName()
    {
        return StringTable.GetString(1522935123);
    }

    public override CssProperty2 GetCategory()
    {
        return CssProperty2.SpeakPunctuation;
    }

    public override bool IsDefaultEnabled()
    {
        return true;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.None;
    }

    public override NamedDictionary<ValueCodeBase> GetValueMap()
    {
        return valueMap;
    }
}
