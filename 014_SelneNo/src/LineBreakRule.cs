/// <summary>
/// Describes the line-break style property: its name, property id, a true IsBreakAllowed flag and
/// default value. Its four accepted keywords map to value objects in a dictionary built once by the
/// static constructor and shared by every instance.
/// </summary>
internal sealed class LineBreakRule : PropertyBase {
    private static NamedDictionary<ValueCodeBase> valueMap;
    static LineBreakRule() {
        valueMap = new NamedDictionary<ValueCodeBase>();
        valueMap.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.auad);
        valueMap.Set(StringTable.GetString(1522940377), CssValues.CssValueSet.aufv);
        valueMap.Set(StringTable.GetString(1522927038), CssValues.CssValueSet.auaf);
        valueMap.Set(StringTable.GetString(1522940365), CssValues.CssValueSet.aufw);
    }
    public LineBreakRule() {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetLabel() {
        return StringTable.GetString(1522946223);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 GetStackingMode() {
        return CssProperty2.LineBreak;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsBreakAllowed() {
        return true;
    }
    public override ValueCodeBase GetDefaultValue() {
        // The default is the same object the first map entry maps to.
        return CssValues.CssValueSet.auad;
    }
    public override NamedDictionary<ValueCodeBase> GetValueMap() {
        return valueMap;
    }
}
