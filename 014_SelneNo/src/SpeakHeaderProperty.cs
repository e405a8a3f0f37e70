/// <summary>
/// Keyword reader for the SpeakHeader property. A static lookup, built once by the static
/// constructor and shared, maps two decoded keywords to bvsn and bvql. Empty values are allowed,
/// and the root value is bvsn, the first keyword's entry.
/// </summary>
internal sealed class SpeakHeaderProperty : NamedValueReader
{
    private static Registry<ValueBase> lookup;

    static SpeakHeaderProperty()
    {
        lookup = new Registry<ValueBase>();
        lookup.ceqf(StringDecoder.DecodeString(312699408), ValueCatalog.StandardProperties.bvsn);
        lookup.ceqf(StringDecoder.DecodeString(312695488), ValueCatalog.StandardProperties.bvql);
    }

    public override string GetName()
    {
        return StringDecoder.DecodeString(312702493);
    }

    public override CssProperty GetKind()
    {
        return CssProperty.SpeakHeader;
    }

    public override bool IsEmptyAllowed()
    {
        return true;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.bvsn;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return lookup;
    }
}
