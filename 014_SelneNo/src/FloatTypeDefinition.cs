/// <summary>
/// Describes the Float property with a registry built once in the static constructor. The registry
/// maps three decoded keywords to the standard None, Left and Right values, and every instance
/// shares it through GetLookup. Empty values are rejected, and None serves as the root value.
/// </summary>
internal sealed class FloatTypeDefinition : RecordValueReader
{
    private static Registry<ValueBase> _lookup;

    static FloatTypeDefinition()
    {
        _lookup = new Registry<ValueBase>();
        _lookup.Register(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.None);
        _lookup.Register(StringDecoder.DecodeString(312694368), ValueCatalog.StandardProperties.Left);
        _lookup.Register(StringDecoder.DecodeString(312694391), ValueCatalog.StandardProperties.Right);
    }

    public override string GetName()
    {
        return StringDecoder.DecodeString(312702394);
    }

    public override CssProperty GetKind()
    {
        return CssProperty.Float;
    }

    public override bool IsEmptyAllowed()
    {
        return false;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.None;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return _lookup;
    }
}
