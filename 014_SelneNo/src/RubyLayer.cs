/// <summary>	
/// Represents of the ruby-position property.
/// </summary>	
internal sealed class RubyLayer : NamedValueReader
{
    /// <summary>
    /// A single static registry shared by every instance, filled once by the static constructor.
    /// </summary>
    private static Registry<ValueBase> lookup;

    static RubyLayer()
    {
        lookup = new Registry<ValueBase>();
        // Each decoded keyword maps to a shared value object; the first entry's value is the same
        // instance that CreateRoot returns as the default.
        lookup.ceqf(StringDecoder.DecodeString(312698899), ValueCatalog.StandardProperties.bvuh);
        lookup.ceqf(StringDecoder.DecodeString(312698911), ValueCatalog.StandardProperties.bvui);
        lookup.ceqf(StringDecoder.DecodeString(312699570), ValueCatalog.StandardProperties.bvuj);
        lookup.ceqf(StringDecoder.DecodeString(312695884), ValueCatalog.StandardProperties.bvof);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return StringDecoder.DecodeString(312675976);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetKind()
    {
        return CssProperty.RubyPosition;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEmptyAllowed()
    {
        // Reports that an empty value is accepted for this property, unlike the
        // text-decoration-line reader.
        return true;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.bvuh;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return lookup;
    }
}
