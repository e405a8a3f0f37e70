/// <summary>
/// Supplies fixed settings to the token resolver: a name, the text-combine-upright property, an
/// enabled flag that is always true, a default value code and a lookup from two string-table names
/// to value codes. The lookup is built once by the static constructor, and the same instance is
/// returned on every call. auae is both the default and one of the entries.
/// </summary>
internal sealed class UprightStyle : TokenResolver {
    private static NamedDictionary<ValueCodeBase> entries;

    static UprightStyle() {
        entries = new NamedDictionary<ValueCodeBase>();
        entries.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.auae);
        entries.Set(StringTable.GetString(1522927336), CssValues.CssValueSet.audh);
    }

    public UprightStyle() {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() {
        return StringTable.GetString(1522946696);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 GetTextCombineMode() {
        return CssProperty2.TextCombineUpright;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEnabled() {
        return true;
    }

    public override ValueCodeBase GetDefaultStyle() {
        return CssValues.CssValueSet.auae;
    }

    public override NamedDictionary<ValueCodeBase> GetEntries() {
        return entries;
    }
}
