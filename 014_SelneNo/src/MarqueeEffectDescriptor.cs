/// <summary>
/// Describes the MarqueeDirection property: a decoded name, empty values not allowed, and bvvf as
/// the root value. A static registry is filled once by the static constructor, which registers two
/// decoded keys with bvvf and bvvg. All instances share that registry.
/// </summary>
internal sealed class MarqueeEffectDescriptor : NamedValueReader
{
    public override string GetName()
    {
        return StringDecoder.DecodeString(312676289);
    }

    public override CssProperty GetKind()
    {
        return CssProperty.MarqueeDirection;
    }

    public override bool IsEmptyAllowed()
    {
        return false;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.bvvf;
    }

    private static Registry<ValueBase> lookup;
    public override Registry<ValueBase> GetLookup()
    {
        return lookup;
    }
    static MarqueeEffectDescriptor()
    {
        lookup = new Registry<ValueBase>();
        lookup.ceqf(StringDecoder.DecodeString(312698448), ValueCatalog.StandardProperties.bvvf);
        lookup.ceqf(StringDecoder.DecodeString(312695138), ValueCatalog.StandardProperties.bvvg);
    }
}
