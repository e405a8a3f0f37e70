/// <summary>
/// Maps the keywords of the break-inside property to their values.
/// </summary>
internal sealed class LayoutPropertyMap : NamedValueReader
{
    /// <summary>
    /// One keyword-to-value table shared by every instance. It is built once in the static
    /// constructor, and GetLookup returns this same object each time.
    /// </summary>
    private static Registry<ValueBase> s_lookup;

    /// <summary>
    /// The runtime runs this once, before the class is first used, and adds thirteen keyword
    /// entries. Any keyword not added here has no entry in the table.
    /// </summary>
    static LayoutPropertyMap()
    {
        s_lookup = new Registry<ValueBase>();
        s_lookup.Add(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.Auto);
        s_lookup.Add(StringDecoder.DecodeString(312695509), ValueCatalog.StandardProperties.BreakValue2);
        s_lookup.Add(StringDecoder.DecodeString(312695488), ValueCatalog.StandardProperties.BreakValue3);
        s_lookup.Add(StringDecoder.DecodeString(312695529), ValueCatalog.StandardProperties.BreakValue4);
        s_lookup.Add(StringDecoder.DecodeString(312694368), ValueCatalog.StandardProperties.BreakValue5);
        s_lookup.Add(StringDecoder.DecodeString(312694391), ValueCatalog.StandardProperties.BreakValue6);
        s_lookup.Add(StringDecoder.DecodeString(312703024), ValueCatalog.StandardProperties.BreakValue7);
        s_lookup.Add(StringDecoder.DecodeString(312703940), ValueCatalog.StandardProperties.BreakValue8);
        s_lookup.Add(StringDecoder.DecodeString(312695548), ValueCatalog.StandardProperties.BreakValue9);
        s_lookup.Add(StringDecoder.DecodeString(312703960), ValueCatalog.StandardProperties.BreakValue10);
        s_lookup.Add(StringDecoder.DecodeString(312695537), ValueCatalog.StandardProperties.BreakValue11);
        s_lookup.Add(StringDecoder.DecodeString(312695454), ValueCatalog.StandardProperties.BreakValue12);
        s_lookup.Add(StringDecoder.DecodeString(312703981), ValueCatalog.StandardProperties.BreakValue13);
    }

    public override string GetName()
    {
        // The property name is decoded on each call; nothing is cached.
        return StringDecoder.DecodeString(312675233);
    }

    public override CssProperty GetKind()
    {
        // Ties this reader to the break-inside property, so this keyword table applies only there.
        return CssProperty.BreakInside;
    }

    public override bool IsEmptyAllowed()
    {
        // Returning false means an empty value is not accepted for this property.
        return false;
    }

    public override ValueBase CreateRoot()
    {
        // The starting value is Auto, the same value the first table entry maps to.
        return ValueCatalog.StandardProperties.Auto;
    }

    public override Registry<ValueBase> GetLookup()
    {
        // Returns the shared table itself, not a copy, so a change made through it is seen by
        // every reader.
        return s_lookup;
    }
}
