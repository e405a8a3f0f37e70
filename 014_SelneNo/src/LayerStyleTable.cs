/// <summary>
/// Supplies the name, CSS property, default value and known-name registry used to read this
/// property's keyword values. The static registry maps six names to shared catalog values and
/// serves every instance. The default is TextBeforeEdge and the order is not reversed.
/// </summary>
internal sealed class LayerStyleTable : TypeNameReader
{
    private static Registry<ValueBase> knownTypes;

    /// <summary>
    /// Runs once before first use, so the registry is built only once and is shared.
    /// </summary>
    static LayerStyleTable()
    {
        knownTypes = new Registry<ValueBase>();
        knownTypes.Add(StringDecoder.DecodeString(312694289), ValueCatalog.StandardProperties.BeforeEdge);
        knownTypes.Add(StringDecoder.DecodeString(312694335), ValueCatalog.StandardProperties.TextBeforeEdge);
        knownTypes.Add(StringDecoder.DecodeString(312695238), ValueCatalog.StandardProperties.Central);
        knownTypes.Add(StringDecoder.DecodeString(312695256), ValueCatalog.StandardProperties.Middle);
        knownTypes.Add(StringDecoder.DecodeString(312695203), ValueCatalog.StandardProperties.Hanging);
        knownTypes.Add(StringDecoder.DecodeString(312695221), ValueCatalog.StandardProperties.Mathematical);
    }

    public override string GetLayerName()
    {
        return StringDecoder.DecodeString(312674863);
    }

    public override CssProperty GetBlendMode()
    {
        // Returns the property identifier this reader is bound to.
        return CssProperty.DropInitialBeforeAdjust;
    }

    public override bool IsReversed()
    {
        return false;
    }

    public override ValueBase GetDefaultValue()
    {
        return ValueCatalog.StandardProperties.TextBeforeEdge;
    }

    public override Registry<ValueBase> GetKnownTypes()
    {
        return knownTypes;
    }
}
