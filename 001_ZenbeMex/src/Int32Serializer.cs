/*
 * Serializes int values for the SerializerBase<int> pipeline, and the constructor marks the type
 * as primitive. The plain read and write pair uses the stream's generic integer methods, widening
 * to long on write. The ByType pair uses raw 32-bit reads and writes. The flag-driven pair chooses
 * its format on each call, as noted below.
 */
using System;

internal sealed class Int32Serializer : SerializerBase<int>
{
    public Int32Serializer()
    {
        base.SetIsPrimitive(true);
    }

    public override int ReadValue2(ref Reader2 strm, Type type, SerializationContext ctx)
    {
        return strm.ReadInteger();
    }

    public override void WriteValue(ValueWriter strm, int value, SerializationContext ctx)
    {
        strm.WriteInteger((long) value);
    }

    internal override int ReadValueByType(ref Reader2 strm, Type type, SerializationContext ctx)
    {
        return strm.ReadRawInt32();
    }

    internal override void WriteValueByType(ValueWriter strm, int value, SerializationContext ctx, bool writeType)
    {
        strm.WriteRawInt32(value);
    }

    internal override int ReadValueWithFlags(ref Reader2 strm, SchemaContext flags, SerializationContext ctx)
    {
        // A raw 32-bit read happens only when the current value is a string and the Array flag is
        // set; otherwise a generic integer read is used.
        if ((strm.GetValueKind() == ValueKind2.String) && ((flags & SchemaContext.Array) != SchemaContext.None))
            return strm.ReadRawInt32();
        else
            return strm.ReadInteger();
    }

    internal override void WriteValueWithFlags(ValueWriter strm, int value, SchemaContext flags)
    {
        // UseVb6Int selects the compact integer form; without it the generic form is written, the
        // same as WriteValue.
        if ((flags & SchemaContext.UseVb6Int) != SchemaContext.None)
            strm.WriteCompactInteger((long)value);
        else
            strm.WriteInteger((long)value);
    }

    internal override ConfigNode GetSerializerInfo(SchemaContext flags)
    {
        return SerializerBase<int>.BuildNode(SchemaType.Int32, flags, false);
    }
}
