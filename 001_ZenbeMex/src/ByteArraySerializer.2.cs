/*
 * Reads and writes byte arrays as single values. A Null value kind reads back as null. A null
 * array is written with the writer's separate enjz call instead of enjy. The schema declares the
 * value as a string.
 */
using System;

internal sealed class ByteArraySerializer : ElementReader2<byte[]>
{
    public ByteArraySerializer()
    {
    }
    public override byte[] Read(ref Reader2 reader, Type type, SerializationContext context)
    {
        if (reader.duyf() == ValueKind2.Null)
        {
            return null;
        }
        return reader.duzw();
    }
    public override void Write(ValueWriter writer, byte[] value, SerializationContext context)
    {
        if (value == null)
        {
            writer.enjz();
            return;
        }
        writer.enjy(value);
    }
    internal override ConfigNode CreateSchema(SchemaContext schemaContext)
    {
        ConfigNode schema = new ConfigNode();
        schema.SetFlags(SchemaType.String);
        return schema;
    }
}
