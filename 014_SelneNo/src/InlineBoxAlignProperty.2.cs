/// <summary>
/// Describes the InlineBoxAlign property to a TokenResolver base: its name and id, that it is not
/// inherited, and a static map that holds two keyword strings and their value codes, built once.
/// The default is the value code of the second keyword, not the first.
/// </summary>
internal sealed class InlineBoxAlignProperty : TokenResolver {
    private static NamedDictionary<ValueCodeBase> entries;
    static InlineBoxAlignProperty() {
        entries = new NamedDictionary<ValueCodeBase>();
        entries.Set(StringTable.GetString(1522935026), CssValues.CssValueSet.aubt);
        entries.Set(StringTable.GetString(1522940220), CssValues.CssValueSet.audl);
    }
    public InlineBoxAlignProperty() {
    }
    public override string PropertyName() {
        return StringTable.GetString(1522946230);
    }
    public override CssProperty2 PropertyId() {
        return CssProperty2.InlineBoxAlign;
    }
    public override bool IsInherited() {
        return false;
    }
    public override ValueCodeBase DefaultValue() {
        return CssValues.CssValueSet.audl;
    }
    public override NamedDictionary<ValueCodeBase> GetEntries() {
        return entries;
    }
}
