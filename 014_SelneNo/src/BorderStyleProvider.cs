/*
 * Describes one style property to the shared PropertyBase machinery: its name from the string
 * table, the CssProperty2.BorderRightStyle slot it reports, that it is not inherited, and its
 * default auae. A static map from ten keyword strings to CssValueSet values is built once and
 * shared by every instance. Resolution intercepts only aubt and sends every other value to the
 * base class.
 */
using SelneNo;
internal sealed class BorderStyleProvider : PropertyBase {
    private static NamedDictionary<ValueCodeBase> valueMap;
    /// <summary>
    /// The map is filled before first use and never changed afterward, so GetValueMap hands every
    /// caller the same instance.
    /// </summary>
    static BorderStyleProvider() {
        valueMap = new NamedDictionary<ValueCodeBase>();
        valueMap.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.auae);
        valueMap.Set(StringTable.GetString(1522927486), CssValues.CssValueSet.audy);
        valueMap.Set(StringTable.GetString(1522927587), CssValues.CssValueSet.audz);
        valueMap.Set(StringTable.GetString(1522927612), CssValues.CssValueSet.auea);
        valueMap.Set(StringTable.GetString(1522927511), CssValues.CssValueSet.aueb);
        valueMap.Set(StringTable.GetString(1522927574), CssValues.CssValueSet.auec);
        valueMap.Set(StringTable.GetString(1522927557), CssValues.CssValueSet.aued);
        valueMap.Set(StringTable.GetString(1522927523), CssValues.CssValueSet.auee);
        valueMap.Set(StringTable.GetString(1522927560), CssValues.CssValueSet.auef);
        valueMap.Set(StringTable.GetString(1522927548), CssValues.CssValueSet.aueg);
    }
    public BorderStyleProvider() {
    }
    public override string GetName() {
        return StringTable.GetString(1522937459);
    }
    public override CssProperty2 GetStyleProperty() {
        return CssProperty2.BorderRightStyle;
    }
    public override bool IsInheritable() {
        return false;
    }
    public override ValueCodeBase GetDefaultValue() {
        return CssValues.CssValueSet.auae;
    }
    public override NamedDictionary<ValueCodeBase> GetValueMap() {
        return valueMap;
    }
    public override ValueCodeBase ResolveValue(StyleNode node, StyleResolver resolver, string text, StyleScope scope, ValueCodeBase value, int index) {
        // This is a reference comparison, so only the shared aubt instance is swapped for auae,
        // which is the same value GetDefaultValue returns.
        if (ReferenceEquals(value, CssValues.CssValueSet.aubt)) {
            return CssValues.CssValueSet.auae;
        }
        return base.ResolveValue(node, resolver, text, scope, value, index);
    }
}
