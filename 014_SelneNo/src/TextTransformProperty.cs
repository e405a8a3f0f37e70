/// <summary>
/// Keyword reader for the TextTransform property. A static constructor fills one shared lookup,
/// mapping five decoded keywords to bvsg, bvsh, bvsi, bvjh and bvrb, and GetLookup returns that
/// same instance on every call. Empty values are allowed, and the root value is bvjh, which is also
/// one of the keyword entries.
/// </summary>
internal sealed class TextTransformProperty : NamedValueReader
{
    private static Registry<ValueBase> lookup;

    static TextTransformProperty()
    {
        lookup = new Registry<ValueBase>();
        lookup.ceqf(StringDecoder.DecodeString(312700569), ValueCatalog.StandardProperties.bvsg);
        lookup.ceqf(StringDecoder.DecodeString(312700598), ValueCatalog.StandardProperties.bvsh);
        lookup.ceqf(StringDecoder.DecodeString(312700582), ValueCatalog.StandardProperties.bvsi);
        lookup.ceqf(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.bvjh);
        lookup.ceqf(StringDecoder.DecodeString(312696883), ValueCatalog.StandardProperties.bvrb);
    }

    public override string GetName()
    {
        return  StringDecoder.DecodeString(312703297);
    }

    public override CssProperty GetKind()
    {
        return CssProperty.TextTransform;
    }

    public override bool IsEmptyAllowed()
    {
        return true;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.bvjh;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return lookup;
    }
}
