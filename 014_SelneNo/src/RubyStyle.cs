/// <summary>
/// Defines the LineStackingRuby property reader: a static registry built once maps two keys to the
/// ExcludeRuby and IncludeRuby values, GetLookup hands that shared registry to every instance,
/// empty values are not allowed and ExcludeRuby is the initial value.
/// </summary>
internal sealed class RubyStyle : NamedValueReader
{
    private static Registry<ValueBase> values;
    static RubyStyle()
    {
        values = new Registry<ValueBase>();
        values.Add(StringDecoder.DecodeString(312698199), ValueCatalog.StandardProperties.ExcludeRuby);
        values.Add(StringDecoder.DecodeString(312698210), ValueCatalog.StandardProperties.IncludeRuby);
    }
    public override string GetName()
    {
        return StringDecoder.DecodeString(312675441);
    }
    public override CssProperty GetKind()
    {
        return CssProperty.LineStackingRuby;
    }
    public override bool IsEmptyAllowed()
    {
        return false;
    }
    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.ExcludeRuby;
    }
    public override Registry<ValueBase> GetLookup()
    {
        return values;
    }
}
