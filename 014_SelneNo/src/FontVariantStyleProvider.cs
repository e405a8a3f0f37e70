/*
 * Describes an inherited style property to PropertyBase: its string-table name, the
 * CssProperty2.FontVariantLigatures slot, the default auaf, and a static keyword map built once.
 * There is no ResolveValue override, so values go through the base resolution unchanged.
 */
using SelneNo;
internal sealed class FontVariantStyleProvider : PropertyBase {
    private static NamedDictionary<ValueCodeBase> valueMap;
    /// <summary>
    /// The same string id 1522926715 maps to auae here as in BorderStyleProvider. The default auaf
    /// is also one of the ten entries, so the map can produce it too.
    /// </summary>
    static FontVariantStyleProvider() {
        valueMap = new NamedDictionary<ValueCodeBase>();
        valueMap.Set(StringTable.GetString(1522927038), CssValues.CssValueSet.auaf);
        valueMap.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.auae);
        valueMap.Set(StringTable.GetString(1522941734), CssValues.CssValueSet.auib);
        valueMap.Set(StringTable.GetString(1522941727), CssValues.CssValueSet.auic);
        valueMap.Set(StringTable.GetString(1522941937), CssValues.CssValueSet.auid);
        valueMap.Set(StringTable.GetString(1522941911), CssValues.CssValueSet.auie);
        valueMap.Set(StringTable.GetString(1522941878), CssValues.CssValueSet.auif);
        valueMap.Set(StringTable.GetString(1522941867), CssValues.CssValueSet.auig);
        valueMap.Set(StringTable.GetString(1522941833), CssValues.CssValueSet.auih);
        valueMap.Set(StringTable.GetString(1522941560), CssValues.CssValueSet.auii);
    }
    public FontVariantStyleProvider() {
    }
    public override string GetName() {
        return StringTable.GetString(1522946157);
    }
    public override CssProperty2 GetStyleProperty() {
        return CssProperty2.FontVariantLigatures;
    }
    public override bool IsInheritable() {
        return true;
    }
    public override ValueCodeBase GetDefaultValue() {
        return CssValues.CssValueSet.auaf;
    }
    public override NamedDictionary<ValueCodeBase> GetValueMap() {
        return valueMap;
    }
}
