/// <summary>
/// Supplies one fixed name-to-value table that the static constructor fills once with twelve
/// entries keyed by string-table names. GetEntries hands out that single static dictionary to every
/// instance. The class takes its display name from the string table and reports
/// CssProperty2.AlignmentAdjust as its alignment property. IsDefaultValue always answers false. The
/// default value returned is the same auad value registered under the first key.
/// </summary>
internal sealed class ElementAttributeMap : TokenResolver
{
    private static NamedDictionary<ValueCodeBase> entries;

    static ElementAttributeMap()
    {
        entries = new NamedDictionary<ValueCodeBase>();
        entries.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.auad);
        entries.Set(StringTable.GetString(1522928260), CssValues.CssValueSet.auau);
        entries.Set(StringTable.GetString(1522926974), CssValues.CssValueSet.aubp);
        entries.Set(StringTable.GetString(1522926952), CssValues.CssValueSet.aubq);
        entries.Set(StringTable.GetString(1522926903), CssValues.CssValueSet.aubi);
        entries.Set(StringTable.GetString(1522926913), CssValues.CssValueSet.aubh);
        entries.Set(StringTable.GetString(1522926906), CssValues.CssValueSet.aubj);
        entries.Set(StringTable.GetString(1522926869), CssValues.CssValueSet.aubk);
        entries.Set(StringTable.GetString(1522926851), CssValues.CssValueSet.aubl);
        entries.Set(StringTable.GetString(1522927101), CssValues.CssValueSet.aubm);
        entries.Set(StringTable.GetString(1522927084), CssValues.CssValueSet.aubr);
        entries.Set(StringTable.GetString(1522927058), CssValues.CssValueSet.aubn);
    }

    public override string GetDisplayName()
    {
        return StringTable.GetString(1522947549);
    }

    public override CssProperty2 GetAlignment()
    {
        return CssProperty2.AlignmentAdjust;
    }

    public override bool IsDefaultValue()
    {
        return false;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.auad;
    }

    public override NamedDictionary<ValueCodeBase> GetEntries()
    {
        return ElementAttributeMap.entries;
    }
}
