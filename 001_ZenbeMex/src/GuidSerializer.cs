/*
 * Serializes System.Guid values. Read and Write use dvaz and enjk for standalone values,
 * ReadElement and WriteElement use dvba and enje for elements, and CreateTypeInfo describes the
 * type for a schema.
 */
using System;

internal sealed class GuidSerializer : SerializerBase<System.Guid>
{
    public GuidSerializer() : base()
    {
    }
    public override System.Guid Read(ref Reader2 d, System.Type e, SerializationContext x)
    {
        return d.dvaz();
    }
    public override void Write(ValueWriter d, System.Guid e, SerializationContext x)
    {
        d.enjk(e);
    }
    internal override System.Guid ReadElement(ref Reader2 d, System.Type e, SerializationContext x)
    {
        return d.dvba();
    }
    internal override void WriteElement(ValueWriter d, System.Guid e, SerializationContext x, bool y)
    {
        d.enje(e);
    }
    /// <summary>
    /// The schema node is flagged as SchemaType.Guid and given a keyword from StringTable2.
    /// </summary>
    internal override ConfigNode CreateTypeInfo(SchemaContext d)
    {
        var t0 = new ConfigNode();
        t0.SetFlags(SchemaType.Guid);
        t0.SetKeyword(StringTable2.Lookup(-2077880019));
        return t0;
    }
}
