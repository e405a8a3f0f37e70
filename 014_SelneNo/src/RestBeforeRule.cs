/// <summary>
/// Describes the rest-before style property: its name, property id, a false IsInherited flag and
/// default value. Its six accepted keywords map to value objects in a dictionary built once by the
/// static constructor.
/// </summary>
internal sealed class RestBeforeRule : LookupResolverBase {
    /// <summary>
    /// GetTable returns this one shared dictionary, so any change to it is seen by every instance.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> table;
    static RestBeforeRule() {
        table = new NamedDictionary<ValueCodeBase>();
        table.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.auae);
        table.Set(StringTable.GetString(1522939456), CssValues.CssValueSet.aucw);
        table.Set(StringTable.GetString(1522939447), CssValues.CssValueSet.aucx);
        table.Set(StringTable.GetString(1522928250), CssValues.CssValueSet.aubf);
        table.Set(StringTable.GetString(1522939448), CssValues.CssValueSet.aucy);
        table.Set(StringTable.GetString(1522939439), CssValues.CssValueSet.aucz);
    }
    public RestBeforeRule() {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() {
        return StringTable.GetString(1522946629);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 GetBreakKind() {
        return CssProperty2.RestBefore;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInherited() {
        return false;
    }
    public override ValueCodeBase GetDefaultValue() {
        // The default is the same object as the first map entry's value.
        return CssValues.CssValueSet.auae;
    }
    public override NamedDictionary<ValueCodeBase> GetTable() {
        return table;
    }
}
