/// <summary>
/// Describes the inherited hanging punctuation property. Five keywords map to value constants
/// through a static table built once per type, and the default is auae, the value of the first
/// keyword.
/// </summary>
internal sealed class HangingPunctuationDescriptor : FallbackResolverBase {
    private static NamedDictionary<ValueCodeBase> valueMap;

    static HangingPunctuationDescriptor()
    {
        valueMap = new NamedDictionary<ValueCodeBase>();
        // This key reads the same table entry as the first key of the clear property's table, and
        // both map it to auae.
        valueMap.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.auae);
        valueMap.Set(StringTable.GetString(1522940232), CssValues.CssValueSet.auki);
        valueMap.Set(StringTable.GetString(1522940220), CssValues.CssValueSet.audl);
        valueMap.Set(StringTable.GetString(1522940177), CssValues.CssValueSet.aukj);
        valueMap.Set(StringTable.GetString(1522940193), CssValues.CssValueSet.aukk);
    }

    public HangingPunctuationDescriptor()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Name()
    {
        return StringTable.GetString(1522946073);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 Property()
    {
        return CssProperty2.HangingPunctuation;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInheritable()
    {
        return true;
    }

    public override ValueCodeBase DefaultValue()
    {
        return CssValues.CssValueSet.auae;
    }

    public override NamedDictionary<ValueCodeBase> ValueMap()
    {
        return valueMap;
    }
}
