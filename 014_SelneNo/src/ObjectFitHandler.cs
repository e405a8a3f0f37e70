/// <summary>
/// Describes the CSS object-fit property. A static registry maps five decoded keyword strings to
/// the standard Fill, Contain, Cover, None and ScaleDown values, the default value is Fill, and an
/// empty value is not allowed. The static constructor fills the registry once, and GetLookup
/// returns that shared instance to the base reader.
/// </summary>
internal sealed class ObjectFitHandler : NamedValueReader
{
    private static Registry<ValueBase> knownValues;

    static ObjectFitHandler()
    {
        knownValues = new Registry<ValueBase>();
        knownValues.Register(StringDecoder.DecodeString(312696391), ValueCatalog.StandardProperties.Fill);
        knownValues.Register(StringDecoder.DecodeString(312699274), ValueCatalog.StandardProperties.Contain);
        knownValues.Register(StringDecoder.DecodeString(312699292), ValueCatalog.StandardProperties.Cover);
        knownValues.Register(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.None);
        knownValues.Register(StringDecoder.DecodeString(312699280), ValueCatalog.StandardProperties.ScaleDown);
    }

    public override string GetName()
    {
        return StringDecoder.DecodeString(312676280);
    }

    public override CssProperty GetKind()
    {
        return CssProperty.ObjectFit;
    }

    public override bool IsEmptyAllowed()
    {
        return false;
    }

    public override ValueBase CreateRoot()
    {
        // return default value
        return ValueCatalog.StandardProperties.Fill;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return knownValues;
    }
}
