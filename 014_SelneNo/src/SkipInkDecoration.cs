/// <summary>
/// CSS property descriptor for text decoration skipping, with a fixed keyword string, IsEnabled
/// always true, default value aujv, and a map from keywords to values.
/// </summary>
internal sealed class SkipInkDecoration : PropertyBase
{
    /// <summary>
    /// Built once by the static constructor and returned by GetValueMap, so every instance shares
    /// the same map.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> valueMap;

    static SkipInkDecoration()
    {
        valueMap = new NamedDictionary<ValueCodeBase>();
        valueMap.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.auae);
        valueMap.Set(StringTable.GetString(1522938084), CssValues.CssValueSet.aujv);
        valueMap.Set(StringTable.GetString(1522938090), CssValues.CssValueSet.aujw);
        valueMap.Set(StringTable.GetString(1522938073), CssValues.CssValueSet.aujx);
        valueMap.Set(StringTable.GetString(1522938051), CssValues.CssValueSet.aujy);
        valueMap.Set(StringTable.GetString(1522935648), CssValues.CssValueSet.aujz);
    }

    public SkipInkDecoration()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetKeyword()
    {
        return StringTable.GetString(1522945310);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 GetDecorationType()
    {
        return CssProperty2.TextDecorationSkip;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEnabled()
    {
        return true;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        // The same value that the map stores under its second keyword.
        return CssValues.CssValueSet.aujv;
    }

    public override NamedDictionary<ValueCodeBase> GetValueMap()
    {
        return valueMap;
    }
}
