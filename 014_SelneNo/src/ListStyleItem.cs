/// <summary>
/// Describes the ListStyleType property for a NamedValueReader. It supplies the decoded property
/// name, allows an empty value and gives bvph as the root value. It also exposes a registry that
/// maps fifteen decoded keyword strings to ValueCatalog.StandardProperties values. The registry is
/// static: the type initializer builds it once, and GetLookup returns it to every instance.
/// </summary>
internal sealed class ListStyleItem : NamedValueReader
{
    /// <summary>
    /// Each NameId constant is used only as an input to StringDecoder.DecodeString, which produces
    /// one registry key.
    /// </summary>
    private const int NameId01 = 312698005;

    private const int NameId02 = 312698024;

    private const int NameId03 = 312698045;

    private const int NameId04 = 312697934;

    private const int NameId05 = 312697920;

    private const int NameId06 = 312697959;

    private const int NameId07 = 312697973;

    private const int NameId08 = 312697859;

    private const int NameId09 = 312697873;

    private const int NameId10 = 312697919;

    private const int NameId11 = 312698829;

    private const int NameId12 = 312698844;

    private const int NameId13 = 312698863;

    private const int NameId14 = 312698877;

    private const int NameId15 = 312695084;

    private static Registry<ValueBase> lookup;

    static ListStyleItem()
    {
        // Fifteen entries are registered through ceqf in a fixed order. NameId01 to NameId14 pair
        // with bvph to bvpu in sequence, and NameId15 pairs with bvjh.
        lookup = new Registry<ValueBase>();
        lookup.ceqf(StringDecoder.DecodeString(NameId01), ValueCatalog.StandardProperties.bvph);
        lookup.ceqf(StringDecoder.DecodeString(NameId02), ValueCatalog.StandardProperties.bvpi);
        lookup.ceqf(StringDecoder.DecodeString(NameId03), ValueCatalog.StandardProperties.bvpj);
        lookup.ceqf(StringDecoder.DecodeString(NameId04), ValueCatalog.StandardProperties.bvpk);
        lookup.ceqf(StringDecoder.DecodeString(NameId05), ValueCatalog.StandardProperties.bvpl);
        lookup.ceqf(StringDecoder.DecodeString(NameId06), ValueCatalog.StandardProperties.bvpm);
        lookup.ceqf(StringDecoder.DecodeString(NameId07), ValueCatalog.StandardProperties.bvpn);
        lookup.ceqf(StringDecoder.DecodeString(NameId08), ValueCatalog.StandardProperties.bvpo);
        lookup.ceqf(StringDecoder.DecodeString(NameId09), ValueCatalog.StandardProperties.bvpp);
        lookup.ceqf(StringDecoder.DecodeString(NameId10), ValueCatalog.StandardProperties.bvpq);
        lookup.ceqf(StringDecoder.DecodeString(NameId11), ValueCatalog.StandardProperties.bvpr);
        lookup.ceqf(StringDecoder.DecodeString(NameId12), ValueCatalog.StandardProperties.bvps);
        lookup.ceqf(StringDecoder.DecodeString(NameId13), ValueCatalog.StandardProperties.bvpt);
        lookup.ceqf(StringDecoder.DecodeString(NameId14), ValueCatalog.StandardProperties.bvpu);
        lookup.ceqf(StringDecoder.DecodeString(NameId15), ValueCatalog.StandardProperties.bvjh);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
        => StringDecoder.DecodeString(312702118);

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetKind()
        => CssProperty.ListStyleType;

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEmptyAllowed()
        => true;

    /// <summary>
    /// This is the same bvph value that the first registry entry maps to.
    /// </summary>
    public override ValueBase CreateRoot() => ValueCatalog.StandardProperties.bvph;

    /// <summary>
    /// Every instance returns the same shared registry, so a change made through it is seen by all
    /// callers.
    /// </summary>
    public override Registry<ValueBase> GetLookup()
        => lookup;
}
