/// <summary>
/// Describes the CssProperty.LineStackingShift property for a NamedValueReader. A static registry,
/// filled once, maps two decoded names to StandardProperties values bvvr and bvvs. bvvr is also the
/// root value, and empty values are not allowed.
/// </summary>
internal sealed class LineStackingDescriptor : NamedValueReader
{
    private static Registry<ValueBase> _values;

    static LineStackingDescriptor()
    {
        _values = new Registry<ValueBase>();
        _values.ceqf(StringDecoder.DecodeString(312698225), ValueCatalog.StandardProperties.bvvr);
        _values.ceqf(StringDecoder.DecodeString(312698139), ValueCatalog.StandardProperties.bvvs);
    }

    public override string GetName()
    {
        return StringDecoder.DecodeString(312675350);
    }

    public override CssProperty GetKind()
    {
        return CssProperty.LineStackingShift;
    }

    public override bool IsEmptyAllowed()
    {
        return false;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.bvvr;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return _values;
    }
}
