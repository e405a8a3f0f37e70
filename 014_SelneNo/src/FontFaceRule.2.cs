/// <summary>
/// Represents a font-face rule backed by a property collection that wraps this rule; GetPayload
/// formats whatever that collection's Peek returns. Each getter looks up the key that
/// bbhc().atqa().cous yields for the property id in its own body. Those ids are not always the ones
/// the method names suggest: GetFamily reads FontStyle, GetStyle reads FontWeight, GetWeight reads
/// FontStretch and GetSize reads FontVariant.
/// </summary>
internal sealed class FontFaceRule : EntityBase, ITextMetrics, FontFamilyRecord, IPacket {
    private NamedPropertyCollection properties;
    public FontFaceRule(ExecutionScope2 scope, IPacket parent) : base(scope, parent, 5) {
        properties = new ContextWrapper5(this);
    }
    public override string GetPayload() {
        return string.Format(StringTable.GetString(1522949069), properties.Peek());
    }
    public IStringList2 GetProperties() {
        return properties;
    }
    public string GetFontName() {
        return properties[bbhc().atqa().cous(CssProperty2.FontFamily)];
    }
    public string GetFeatures() {
        return properties[bbhc().atqa().cous(CssProperty2.Src)];
    }
    public string GetFamily() {
        return properties[bbhc().atqa().cous(CssProperty2.FontStyle)];
    }
    public string GetStyle() {
        return properties[bbhc().atqa().cous(CssProperty2.FontWeight)];
    }
    public string GetWeight() {
        return properties[bbhc().atqa().cous(CssProperty2.FontStretch)];
    }
    public string GetSize() {
        return properties[bbhc().atqa().cous(CssProperty2.FontVariant)];
    }
}
