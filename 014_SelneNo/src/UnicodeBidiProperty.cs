/// <summary>
/// Describes the UnicodeBidi property: its name and id, that it is not inherited, and a keyword map
/// shared by every instance. The static constructor fills that map once with three strings. The
/// default value code is the one the first keyword maps to.
/// </summary>
internal sealed class UnicodeBidiProperty : PropertyBase {
    private static NamedDictionary<ValueCodeBase> valueMap;
    static UnicodeBidiProperty() {
        valueMap = new NamedDictionary<ValueCodeBase>();
        valueMap.Set(StringTable.GetString(1522927038), CssValues.CssValueSet.auaf);
        valueMap.Set(StringTable.GetString(1522937144), CssValues.CssValueSet.auhd);
        valueMap.Set(StringTable.GetString(1522937132), CssValues.CssValueSet.auhe);
    }
    public UnicodeBidiProperty() {
    }
    public override string PropertyName() {
        return StringTable.GetString(1522935205);
    }
    public override CssProperty2 PropertyId() {
        return CssProperty2.UnicodeBidi;
    }
    public override bool IsInherited() {
        return false;
    }
    public override ValueCodeBase DefaultValue() {
        return CssValues.CssValueSet.auaf;
    }
    public override NamedDictionary<ValueCodeBase> GetValueMap() {
        return valueMap;
    }
}
