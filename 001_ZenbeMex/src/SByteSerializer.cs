/*
 * Serializes sbyte values by writing them as 32-bit integers or their string form and reading them
 * back as sbytes. Schema options can accept strings on read and widen to 64 bits on write.
 */
using System;

internal sealed class SByteSerializer : SerializerBase<sbyte>
{
    public SByteSerializer()
    {
        this.SetIsPrimitive(true);
    }

    public override sbyte Read(ref Reader2 d, Type e, SerializationContext x)
    {
        return d.ReadSByte();
    }

    public override void Write(ValueWriter d, sbyte e, SerializationContext x)
    {
        d.WriteInt32((int)e);
    }

    internal override sbyte ReadPrimitive(ref Reader2 d, Type e, SerializationContext x)
    {
        return d.ReadSByteFromString();
    }

    internal override void WritePrimitive(ValueWriter d, sbyte e, SerializationContext x, bool y)
    {
        d.WriteInt32AsString((int)e);
    }

    /// <summary>
    /// Flag value 1 lets a string token be read as an sbyte; every other token goes through the
    /// numeric reader.
    /// </summary>
    internal override sbyte ReadWithOptions(ref Reader2 d, SchemaContext e, SerializationContext x)
    {
        if (d.PeekKind() == ValueKind2.String && (1 & (int)e) != 0)
        {
            return d.ReadSByteFromString();
        }
        return d.ReadSByte();
    }

    /// <summary>
    /// Flag value 2 writes the value widened to 64 bits; otherwise it goes out as a 32-bit integer,
    /// so -5 is written as Int32 -5.
    /// </summary>
    internal override void WriteWithOptions(ValueWriter d, sbyte e, SchemaContext x)
    {
        if ((2 & (int)x) != 0)
        {
            d.WriteInt64((long)e);
            return;
        }
        d.WriteInt32((int)e);
    }

    internal override ConfigNode CreateTypeDescriptor(SchemaContext d)
    {
        return SerializerBase<sbyte>.BuildNode(SchemaType.Int8, d, false);
    }
}
