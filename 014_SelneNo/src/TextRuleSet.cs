/// <summary>
/// Describes the TextSpaceCollapse property: a static registry, filled once in the static
/// constructor, maps three decoded names to standard values. Empty values are allowed, and the root
/// value is bvnk, the same value as the first registry entry.
/// </summary>
internal sealed class TextRuleSet : NamedValueReader {
    private static Registry<ValueBase> lookup;
    static TextRuleSet() {
        lookup = new Registry<ValueBase>();
        lookup.ceqf(StringDecoder.DecodeString(312695764), ValueCatalog.StandardProperties.bvnk);
        lookup.ceqf(StringDecoder.DecodeString(312700728), ValueCatalog.StandardProperties.bvtp);
        lookup.ceqf(StringDecoder.DecodeString(312700619), ValueCatalog.StandardProperties.bvtq);
    }
    public override string GetName() {
        return StringDecoder.DecodeString(312676661);
    }
    public override CssProperty GetKind() {
        return CssProperty.TextSpaceCollapse;
    }
    public override bool IsEmptyAllowed() {
        return true;
    }
    public override ValueBase CreateRoot() {
        return ValueCatalog.StandardProperties.bvnk;
    }
    public override Registry<ValueBase> GetLookup() {
        return lookup;
    }
}
