/*
 * Reads and writes byte values for ValueSerializer<byte> through reader and writer calls. Option
 * bits choose between alternative read and write paths, and the schema describes the value as an
 * unsigned integer.
 */
using System;

internal sealed class ByteSerializer : ValueSerializer<byte>
{
    public ByteSerializer()
    {
        this.bxtc(true);
    }

    public override byte ReadByteValue(ref ValueReader reader, System.Type type, SerializationContext ctx)
    {
        return reader.anbn();
    }

    public override void WriteByteValue(JsonWriter2 writer, byte value, SerializationContext ctx)
    {
        writer.dmuu((int)value);
    }

    internal override byte ReadByteValueInternal(ref ValueReader reader, System.Type type, SerializationContext ctx)
    {
        return reader.anbo();
    }

    internal override void WriteByteValueInternal(JsonWriter2 writer, byte value, SerializationContext ctx, bool asPropertyName)
    {
        writer.dmut((int)value);
    }

    internal override byte ReadByteValueWithOptions(ref ValueReader reader, SchemaContext optionsCtx, SerializationContext ctx)
    {
        // Bit 1 of the options picks the alternative read only when the current token is a string.
        // A string token without that bit, or any other token kind, takes the default read.
        if (reader.amzv() == ValueKind.String && (1 & (int)optionsCtx) != 0)
        {
            return reader.anbo();
        }
        return reader.anbn();
    }

    internal override void WriteByteValueWithOptions(JsonWriter2 writer, byte value, SchemaContext optionsCtx)
    {
        // Bit 2 of the options widens the value to long and writes it through dmuv; otherwise the
        // default int write is used.
        if ((2 & (int)optionsCtx) != 0)
        {
            writer.dmuv((long)value);
            return;
        }
        writer.dmuu((int)value);
    }

    internal override JsonSchema CreateDescriptor(SchemaContext optionsCtx)
    {
        return ValueSerializer<byte>.czqe(SchemaKind.UnsignedInteger, optionsCtx, false);
    }
}
