/// <summary>
/// Describes the list-style-image property to the linear-gradient parser: it is inherited, and its
/// default is the same value that its one-entry keyword table maps a name to.
/// </summary>
internal sealed class ImageListStyle : LinearGradientParser {
    private static NamedDictionary<ValueCodeBase> valueTable;
    static ImageListStyle() {
        // Built once per type by the static constructor and shared by every instance through
        // ValueTable.
        valueTable = new NamedDictionary<ValueCodeBase>();
        valueTable.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.auae);
    }
    public ImageListStyle() {
    }
    public override string StyleKeyword() {
        return StringTable.GetString(1522935830);
    }
    public override CssProperty2 StyleKind() {
        return CssProperty2.ListStyleImage;
    }
    public override bool IsInherited() {
        return true;
    }
    public override ValueCodeBase DefaultValue() {
        return CssValues.CssValueSet.auae;
    }
    public override NamedDictionary<ValueCodeBase> ValueTable() {
        return valueTable;
    }
}
