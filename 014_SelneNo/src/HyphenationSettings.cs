/// <summary>
/// Describes how the Hyphens property is read. A static registry maps three decoded keyword strings
/// to shared value objects, and GetLookup hands that registry out. Empty input is accepted, and
/// CreateRoot returns the same object that is registered under the second keyword.
/// </summary>
internal sealed class HyphenationSettings : NamedValueReader
{
    private static Registry<ValueBase> lookup = new Registry<ValueBase>();

    static HyphenationSettings()
    {
        lookup.ceqf(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.bvjh);
        lookup.ceqf(StringDecoder.DecodeString(312698246), ValueCatalog.StandardProperties.bvtz);
        lookup.ceqf(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.bvjg);
    }

    public override sealed string GetName()
    {
        return StringDecoder.DecodeString(312675476);
    }

    public override sealed CssProperty GetKind()
    {
        return CssProperty.Hyphens;
    }

    public override sealed bool IsEmptyAllowed()
    {
        return true;
    }

    public override sealed ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.bvtz;
    }

    public override sealed Registry<ValueBase> GetLookup()
    {
        return lookup;
    }
}
