/// <summary>
/// Describes the non-inherited clear property. Four keywords map to value constants through a
/// static table, and the default is auae, the value the first keyword maps to.
/// </summary>
internal sealed class ClearPropertyDescriptor : PropertyBase {
    private static NamedDictionary<ValueCodeBase> valueMap;

    static ClearPropertyDescriptor()
    {
        // Built once per type, and ValueMap hands out this same instance, so any change to it is
        // seen by every caller.
        valueMap = new NamedDictionary<ValueCodeBase>();
        valueMap.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.auae);
        valueMap.Set(StringTable.GetString(1522928303), CssValues.CssValueSet.auai);
        valueMap.Set(StringTable.GetString(1522928272), CssValues.CssValueSet.auam);
        valueMap.Set(StringTable.GetString(1522926669), CssValues.CssValueSet.aufr);
    }

    public ClearPropertyDescriptor()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Name()
    {
        return StringTable.GetString(1522937516);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 Property()
    {
        return CssProperty2.Clear;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInheritable()
    {
        return false;
    }

    public override ValueCodeBase DefaultValue()
    {
        // Equals the first keyword's mapping, so an unset value and that keyword resolve alike.
        return CssValues.CssValueSet.auae;
    }

    public override NamedDictionary<ValueCodeBase> ValueMap()
    {
        return valueMap;
    }
}
