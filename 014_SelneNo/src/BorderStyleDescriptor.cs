/// <summary>
/// Describes one border style property for the base keyword reader. A static registry, filled once
/// in the static constructor, maps ten keyword strings to shared style values, and GetLookup hands
/// that registry to the base class for matching. GetName and GetKind report the property name and
/// CssProperty.BorderBottomStyle. CreateRoot supplies None as the starting value, and
/// IsEmptyAllowed rejects an empty value. ResolveFont turns the Initial value, compared by
/// reference, into None, and passes every other value and all its arguments to the base
/// implementation unchanged.
/// </summary>
internal sealed class BorderStyleDescriptor : NamedValueReader {
    private static Registry<ValueBase> styleValues;
    static BorderStyleDescriptor() {
        styleValues = new Registry<ValueBase>();
        styleValues.Add(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.None);
        styleValues.Add(StringDecoder.DecodeString(312694801), ValueCatalog.StandardProperties.Hidden);
        styleValues.Add(StringDecoder.DecodeString(312695716), ValueCatalog.StandardProperties.Dotted);
        styleValues.Add(StringDecoder.DecodeString(312695699), ValueCatalog.StandardProperties.Dashed);
        styleValues.Add(StringDecoder.DecodeString(312695672), ValueCatalog.StandardProperties.Solid);
        styleValues.Add(StringDecoder.DecodeString(312695737), ValueCatalog.StandardProperties.Double);
        styleValues.Add(StringDecoder.DecodeString(312695626), ValueCatalog.StandardProperties.Groove);
        styleValues.Add(StringDecoder.DecodeString(312695652), ValueCatalog.StandardProperties.Ridge);
        styleValues.Add(StringDecoder.DecodeString(312695647), ValueCatalog.StandardProperties.Inset);
        styleValues.Add(StringDecoder.DecodeString(312695635), ValueCatalog.StandardProperties.Outset);
    }
    public override string GetName() {
        return StringDecoder.DecodeString(312701757);
    }
    public override CssProperty GetKind() {
        return CssProperty.BorderBottomStyle;
    }
    public override bool IsEmptyAllowed() {
        return false;
    }
    public override ValueBase CreateRoot() {
        return ValueCatalog.StandardProperties.None;
    }
    public override Registry<ValueBase> GetLookup() {
        return styleValues;
    }
    public override ValueBase ResolveFont(IDocumentContainer container, ParseContext context, string text, ItemTable table, ValueBase value, int index) {
        if (ReferenceEquals(value, ValueCatalog.StandardProperties.Initial)) {
            return ValueCatalog.StandardProperties.None;
        }
        return base.ResolveFont(container, context, text, table, value, index);
    }
}
