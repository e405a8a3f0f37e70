/// <summary>
/// Supplies the value reader for the CSS dominant-baseline property. A static registry, built once
/// in the static constructor and shared by every instance, maps twelve keyword names to standard
/// catalog values such as Auto, Middle, Central and Hanging. Lookups return that shared registry,
/// so any change to it affects all readers. An empty value is rejected, and Auto is the root value.
/// The property name comes from StringDecoder.
/// </summary>
internal sealed class TextAttributeProvider : NamedValueReader
{
    private static Registry<ValueBase> lookup;

    static TextAttributeProvider()
    {
        lookup = new Registry<ValueBase>();
        lookup.Add(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.Auto);
        lookup.Add(StringDecoder.DecodeString(312695104), ValueCatalog.StandardProperties.UseScript);
        lookup.Add(StringDecoder.DecodeString(312696539), ValueCatalog.StandardProperties.NoChange);
        lookup.Add(StringDecoder.DecodeString(312696555), ValueCatalog.StandardProperties.ResetSize);
        lookup.Add(StringDecoder.DecodeString(312695186), ValueCatalog.StandardProperties.Ideographic);
        lookup.Add(StringDecoder.DecodeString(312695203), ValueCatalog.StandardProperties.Alphabetic);
        lookup.Add(StringDecoder.DecodeString(312695172), ValueCatalog.StandardProperties.Hanging);
        lookup.Add(StringDecoder.DecodeString(312695221), ValueCatalog.StandardProperties.Mathematical);
        lookup.Add(StringDecoder.DecodeString(312695238), ValueCatalog.StandardProperties.Central);
        lookup.Add(StringDecoder.DecodeString(312695256), ValueCatalog.StandardProperties.Middle);
        lookup.Add(StringDecoder.DecodeString(312695290), ValueCatalog.StandardProperties.TextAfterEdge);
        lookup.Add(StringDecoder.DecodeString(312694335), ValueCatalog.StandardProperties.TextBeforeEdge);
    }

    public override string GetName()
    {
        return StringDecoder.DecodeString(312674884);
    }

    public override CssProperty GetKind()
    {
        return CssProperty.DominantBaseline;
    }

    public override bool IsEmptyAllowed()
    {
        return false;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.Auto;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return lookup;
    }
}
