/// <summary>
/// Describes the ColumnSpan CSS property to the property framework: its name and id, that it is not
/// inherited, its default value code, and a keyword map shared by all instances. The static
/// constructor fills that map once with two keyword strings. The default is the value code of the
/// first keyword.
/// </summary>
internal sealed class ColumnSpanProperty : PropertyBase {
    private static NamedDictionary<ValueCodeBase> valueMap;
    static ColumnSpanProperty() {
        valueMap = new NamedDictionary<ValueCodeBase>();
        valueMap.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.auae);
        valueMap.Set(StringTable.GetString(1522927336), CssValues.CssValueSet.audh);
    }
    public ColumnSpanProperty() {
    }
    public override string PropertyName() {
        return StringTable.GetString(1522947644);
    }
    public override CssProperty2 PropertyId() {
        return CssProperty2.ColumnSpan;
    }
    public override bool IsInherited() {
        return false;
    }
    public override ValueCodeBase DefaultValue() {
        return CssValues.CssValueSet.auae;
    }
    public override NamedDictionary<ValueCodeBase> GetValueMap() {
        return valueMap;
    }
}
