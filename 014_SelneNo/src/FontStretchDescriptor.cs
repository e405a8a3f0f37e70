/// <summary>
/// Describes a property whose keyword table maps eight names from the string table to the eight
/// stretch levels of CssValueSet. The table is built once in the static constructor and shared by
/// every instance through Keywords(). It reports the FontStretch id, Normal as its default and true
/// from IsShorthand. The name it returns is the same string-table entry the font shorthand writer
/// uses when writing its stretch list.
/// </summary>
internal sealed class FontStretchDescriptor : PropertyBase {
    private static NamedDictionary<ValueCodeBase> keywords;
    static FontStretchDescriptor() {
        NamedDictionary<ValueCodeBase> values = new NamedDictionary<ValueCodeBase>();
        values.Set(StringTable.GetString(1522941254), CssValues.CssValueSet.StretchLevel1);
        values.Set(StringTable.GetString(1522941244), CssValues.CssValueSet.StretchLevel2);
        values.Set(StringTable.GetString(1522941226), CssValues.CssValueSet.StretchLevel3);
        values.Set(StringTable.GetString(1522941210), CssValues.CssValueSet.StretchLevel4);
        values.Set(StringTable.GetString(1522941425), CssValues.CssValueSet.StretchLevel5);
        values.Set(StringTable.GetString(1522941421), CssValues.CssValueSet.StretchLevel6);
        values.Set(StringTable.GetString(1522941394), CssValues.CssValueSet.StretchLevel7);
        values.Set(StringTable.GetString(1522941385), CssValues.CssValueSet.StretchLevel8);
        keywords = values;
    }
    public FontStretchDescriptor() {
    }
    public override string PropertyName() {
        return StringTable.GetString(1522936224);
    }
    public override CssProperty2 PropertyId() {
        return CssProperty2.FontStretch;
    }
    public override bool IsShorthand() {
        return true;
    }
    public override ValueCodeBase DefaultValue() {
        return CssValues.CssValueSet.Normal;
    }
    public override NamedDictionary<ValueCodeBase> Keywords() {
        return keywords;
    }
}
