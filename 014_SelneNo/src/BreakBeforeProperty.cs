/// <summary>
/// Defines a non-inherited style property whose keyword strings resolve to value codes through one
/// static map of thirteen entries, filled once by the static constructor. Its initial value is
/// auad, the same object that the map's first entry yields. GetValueMap hands out that single
/// shared dictionary, so every instance and every caller reads the same table.
/// </summary>
internal sealed class BreakBeforeProperty : PropertyBase
{
    /// <summary>
    /// Static and never reassigned after the static constructor runs, so the map is built once
    /// before the type is first used.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> valueMap;

    static BreakBeforeProperty()
    {
        valueMap = new NamedDictionary<ValueCodeBase>();
        valueMap.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.auad);
        valueMap.Set(StringTable.GetString(1522927154), CssValues.CssValueSet.auhj);
        valueMap.Set(StringTable.GetString(1522927183), CssValues.CssValueSet.auhi);
        valueMap.Set(StringTable.GetString(1522927142), CssValues.CssValueSet.ault);
        valueMap.Set(StringTable.GetString(1522928303), CssValues.CssValueSet.auai);
        valueMap.Set(StringTable.GetString(1522928272), CssValues.CssValueSet.auam);
        valueMap.Set(StringTable.GetString(1522935647), CssValues.CssValueSet.aulu);
        valueMap.Set(StringTable.GetString(1522935619), CssValues.CssValueSet.aulv);
        valueMap.Set(StringTable.GetString(1522927147), CssValues.CssValueSet.aulw);
        valueMap.Set(StringTable.GetString(1522935607), CssValues.CssValueSet.aulx);
        valueMap.Set(StringTable.GetString(1522927134), CssValues.CssValueSet.auly);
        valueMap.Set(StringTable.GetString(1522927113), CssValues.CssValueSet.aulz);
        valueMap.Set(StringTable.GetString(1522935610), CssValues.CssValueSet.auma);
    }

    public override string GetPropertyName()
    {
        return StringTable.GetString(1522948093);
    }

    public override CssProperty2 GetAlignment()
    {
        return CssProperty2.BreakBefore;
    }

    public override bool IsInherited()
    {
        return false;
    }

    public override ValueCodeBase GetInitialValue()
    {
        return CssValues.CssValueSet.auad;
    }

    public override NamedDictionary<ValueCodeBase> GetValueMap()
    {
        // Returns the shared instance rather than a copy, so a caller that adds to it changes the
        // lookup for every use of this property.
        return valueMap;
    }
}
