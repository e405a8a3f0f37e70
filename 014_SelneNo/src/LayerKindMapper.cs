/// <summary>
/// Maps a fixed set of upper-case tag names to StandardProperties values. The registry is built
/// once by the static constructor and shared by all instances through GetLookup. CreateRoot returns
/// the same value registered for "APPLET", the kind is BreakAfter, and an empty value is not
/// accepted.
/// </summary>
internal sealed class LayerKindMapper : NamedValueReader
{
    /// <summary>
    /// Because the registry is static, any change made to the one GetLookup returns is seen by
    /// every instance.
    /// </summary>
    private static Registry<ValueBase> lookup;

    static LayerKindMapper()
    {
        lookup = new Registry<ValueBase>();
        lookup.ceqf("APPLET", ValueCatalog.StandardProperties.bvjg);
        lookup.ceqf("BASE", ValueCatalog.StandardProperties.bvqm);
        lookup.ceqf("BASEFONT", ValueCatalog.StandardProperties.bvql);
        lookup.ceqf("BODY", ValueCatalog.StandardProperties.bvuw);
        lookup.ceqf("BR", ValueCatalog.StandardProperties.bvjl);
        lookup.ceqf("BUTTON", ValueCatalog.StandardProperties.bvjp);
        // Keys are registered exactly as written, all in upper case.
        lookup.ceqf("DIR", ValueCatalog.StandardProperties.bvux);
        lookup.ceqf("DIV", ValueCatalog.StandardProperties.bvuy);
        lookup.ceqf("DL", ValueCatalog.StandardProperties.bvuz);
        lookup.ceqf("DD", ValueCatalog.StandardProperties.bvva);
        lookup.ceqf("DT", ValueCatalog.StandardProperties.bvvb);
        lookup.ceqf("EMBED", ValueCatalog.StandardProperties.bvvc);
        lookup.ceqf("FIELDSET", ValueCatalog.StandardProperties.bvvd);
    }

    public override string GetName => StringDecoder.DecodeString(312675204);

    public override CssProperty GetKind => CssProperty.BreakAfter;

    public override bool IsEmptyAllowed => false;

    public override ValueBase CreateRoot() => ValueCatalog.StandardProperties.bvjg;

    public override Registry<ValueBase> GetLookup() => lookup;
}
