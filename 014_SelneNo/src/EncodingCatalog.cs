/// <summary>
/// Supplies a RecordValueReader for the Cursor property kind, whose keywords come from one shared
/// registry. The static constructor fills that registry once, pairing seventeen decoded keyword
/// strings with ValueCatalog.StandardProperties values. Every reader gets the same instance from
/// GetLookup. Empty values are accepted, and CreateRoot returns StandardProperties.bvjg, the value
/// registered first.
/// </summary>
internal sealed class EncodingCatalog : RecordValueReader
{
    private static Registry<ValueBase> sValues;

    /// <summary>
    /// Runs once before the type is first used, so the registry is complete before any GetLookup
    /// call.
    /// </summary>
    static EncodingCatalog()
    {
        sValues = new Registry<ValueBase>();

        sValues.ceqf(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.bvjg);

        sValues.ceqf(StringDecoder.DecodeString(312696129), ValueCatalog.StandardProperties.bvnp);

        sValues.ceqf(StringDecoder.DecodeString(312692949), ValueCatalog.StandardProperties.bvnq);

        sValues.ceqf(StringDecoder.DecodeString(312696145), ValueCatalog.StandardProperties.bvnr);

        sValues.ceqf(StringDecoder.DecodeString(312696163), ValueCatalog.StandardProperties.bvns);

        sValues.ceqf(StringDecoder.DecodeString(312696182), ValueCatalog.StandardProperties.bvnt);

        sValues.ceqf(StringDecoder.DecodeString(312696073), ValueCatalog.StandardProperties.bvnu);

        sValues.ceqf(StringDecoder.DecodeString(312696089), ValueCatalog.StandardProperties.bvnv);

        sValues.ceqf(StringDecoder.DecodeString(312696105), ValueCatalog.StandardProperties.bvnw);

        sValues.ceqf(StringDecoder.DecodeString(312696120), ValueCatalog.StandardProperties.bvnx);

        sValues.ceqf(StringDecoder.DecodeString(312696008), ValueCatalog.StandardProperties.bvny);

        sValues.ceqf(StringDecoder.DecodeString(312696024), ValueCatalog.StandardProperties.bvnz);

        sValues.ceqf(StringDecoder.DecodeString(312696043), ValueCatalog.StandardProperties.bvoa);

        sValues.ceqf(StringDecoder.DecodeString(312696058), ValueCatalog.StandardProperties.bvob);

        sValues.ceqf(StringDecoder.DecodeString(312696049), ValueCatalog.StandardProperties.bvoc);

        sValues.ceqf(StringDecoder.DecodeString(312695959), ValueCatalog.StandardProperties.bvod);

        sValues.ceqf(StringDecoder.DecodeString(312695940), ValueCatalog.StandardProperties.bvoe);
    }

    public override string GetName()
    {
        return StringDecoder.DecodeString(312702441);
    }

    public override CssProperty GetKind()
    {
        return CssProperty.Cursor;
    }

    public override bool IsEmptyAllowed()
    {
        return true;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.bvjg;
    }

    /// <summary>
    /// Hands out the static registry itself, so every reader of this kind works with the same
    /// entries.
    /// </summary>
    public override Registry<ValueBase> GetLookup()
    {
        return sValues;
    }
}
