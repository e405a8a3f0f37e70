/// <summary>
/// Describes a CSS property by providing a name, a CssProperty kind, a flag, a default value and a
/// lookup of twelve named keyword values. The lookup is a static registry filled once and shared by
/// every instance. Baseline is both the default that CreateRoot returns and the first lookup entry.
/// </summary>
internal sealed class DropInitialDescriptor : NamedValueReader
{
    private static Registry<ValueBase> values;

    static DropInitialDescriptor()
    {
        // Runs once before the type is first used; each key is a decoded string mapped to a shared
        // ValueCatalog instance.
        values = new Registry<ValueBase>();
        values.Add(StringDecoder.DecodeString(312694283), ValueCatalog.StandardProperties.Baseline);
        values.Add(StringDecoder.DecodeString(312695104), ValueCatalog.StandardProperties.UseScript);
        values.Add(StringDecoder.DecodeString(312694289), ValueCatalog.StandardProperties.BeforeEdge);
        values.Add(StringDecoder.DecodeString(312694335), ValueCatalog.StandardProperties.TextBeforeEdge);
        values.Add(StringDecoder.DecodeString(312695277), ValueCatalog.StandardProperties.AfterEdge);
        values.Add(StringDecoder.DecodeString(312695290), ValueCatalog.StandardProperties.TextAfterEdge);
        values.Add(StringDecoder.DecodeString(312695238), ValueCatalog.StandardProperties.Central);
        values.Add(StringDecoder.DecodeString(312695256), ValueCatalog.StandardProperties.Middle);
        values.Add(StringDecoder.DecodeString(312695172), ValueCatalog.StandardProperties.Ideographic);
        values.Add(StringDecoder.DecodeString(312695186), ValueCatalog.StandardProperties.Alphabetic);
        values.Add(StringDecoder.DecodeString(312695203), ValueCatalog.StandardProperties.Hanging);
        values.Add(StringDecoder.DecodeString(312695221), ValueCatalog.StandardProperties.Mathematical);
    }

    [System.Runtime.CompilerServices.SpecialName]
    
    public override string GetName()
    {
        return StringDecoder.DecodeString(312674828);
    }

    [System.Runtime.CompilerServices.SpecialName]
    
    public override CssProperty GetKind()
    {
        return CssProperty.DropInitialAfterAlign;
    }

    [System.Runtime.CompilerServices.SpecialName]
    
    public override bool IsEmptyAllowed()
    {
        // Returning false reports that an empty value is not accepted for this property.
        return false;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.Baseline;
    }

    /// <summary>
    /// Every caller receives the same registry instance, so any change made through one caller
    /// affects all of them.
    /// </summary>
    public override Registry<ValueBase> GetLookup()
    {
        return values;
    }
}
