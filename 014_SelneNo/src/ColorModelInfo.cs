/// <summary>
/// Supplies a fixed lookup for the Position property. The static constructor runs once for the type
/// and fills one shared Registry that maps four decoded names to standard catalog values. GetLookup
/// returns that same instance to every caller, so any change to it is seen everywhere. Empty input
/// is rejected, and PositionValue1 is the root value.
/// </summary>
internal sealed class ColorModelInfo : NamedValueReader
{
    private static Registry<ValueBase> lookup;

    static ColorModelInfo()
    {
        lookup = new Registry<ValueBase>();
        lookup.Register(StringDecoder.DecodeString(312698990), ValueCatalog.StandardProperties.PositionValue1);
        lookup.Register(StringDecoder.DecodeString(312698975), ValueCatalog.StandardProperties.PositionValue2);
        lookup.Register(StringDecoder.DecodeString(312698956), ValueCatalog.StandardProperties.PositionValue3);
        lookup.Register(StringDecoder.DecodeString(312695025), ValueCatalog.StandardProperties.CommonValue);
    }

    public override string GetName()
    {
        return StringDecoder.DecodeString(312702559);
    }

    public override CssProperty GetKind()
    {
        return CssProperty.Position;
    }

    public override bool IsEmptyAllowed()
    {
        return false;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.PositionValue1;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return lookup;
    }
}
