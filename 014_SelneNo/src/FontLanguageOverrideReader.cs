/// <summary>
/// Reader for the FontLanguageOverride property that allows empty input and uses
/// ValueCatalog.StandardProperties.bvji as its root. The static constructor fills its lookup once,
/// through ceqf, with one keyword string paired with that same value. Every instance shares this
/// lookup.
/// </summary>
internal sealed class FontLanguageOverrideReader : AbstractValueReader
{
    private static Registry<ValueBase> lookup;

    static FontLanguageOverrideReader()
    {
        lookup = new Registry<ValueBase>();
        lookup.ceqf(StringDecoder.DecodeString(312695121), ValueCatalog.StandardProperties.bvji);
    }

    public override string GetName()
    {
        return StringDecoder.DecodeString(312675774);
    }

    public override CssProperty GetKind()
    {
        return CssProperty.FontLanguageOverride;
    }

    public override bool IsEmptyAllowed()
    {
        return true;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.bvji;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return lookup;
    }
}
