/// <summary>
/// Describes the ruby line-stacking style property: its name, property id, a false IsBreakAllowed
/// flag, its default and a two-keyword value map built once statically.
/// </summary>
internal sealed class RubyLineStackingRule : PropertyBase {
    /// <summary>
    /// Shared by all instances; GetValueMap hands out this same dictionary.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> valueMap;
    static RubyLineStackingRule() {
        valueMap = new NamedDictionary<ValueCodeBase>();
        valueMap.Set(StringTable.GetString(1522940336), CssValues.CssValueSet.aumm);
        valueMap.Set(StringTable.GetString(1522940333), CssValues.CssValueSet.aumn);
    }
    public RubyLineStackingRule() {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetLabel() {
        return StringTable.GetString(1522946206);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 GetStackingMode() {
        return CssProperty2.LineStackingRuby;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsBreakAllowed() {
        return false;
    }
    public override ValueCodeBase GetDefaultValue() {
        // The default equals the first map entry's value.
        return CssValues.CssValueSet.aumm;
    }
    public override NamedDictionary<ValueCodeBase> GetValueMap() {
        return valueMap;
    }
}
