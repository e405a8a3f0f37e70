/*
 * Serializes 64-bit integers in three forms: plain, compact variable-length, and flag-controlled.
 * The flag methods test single bits of the SchemaContext value. Bit 1 lets a string token be read
 * as a variable-length integer. Bit 2 makes writes emit the number as a string.
 */
using System;

internal sealed class LongValueSerializer : ValueSerializer<long>
{
    public LongValueSerializer()
    {
        SetConvertValueToUnderlyingType(true);
    }

    public override long Read(ref ValueReader reader, Type declaredType, SerializationContext ctx)
    {
        return reader.ReadInt64();
    }

    public override void Write(JsonWriter2 writer, long value, SerializationContext ctx)
    {
        writer.Write(value);
    }

    internal override long ReadCompact(ref ValueReader reader, Type declaredType, SerializationContext ctx)
    {
        return reader.ReadVariableInt64();
    }

    internal override void WriteCompact(JsonWriter2 writer, long value, SerializationContext ctx, bool isKeyForDictionary)
    {
        writer.WriteVariable(value);
    }

    internal override long ReadWithFlags(ref ValueReader reader, SchemaContext optimizations, SerializationContext context)
    {
        // Example: with optimizations 1 and a string token, ReadVariableInt64 is used. With
        // optimizations 2 and a string token, ReadInt64 is used instead.
        if (reader.PeekType() == ValueKind.String && (1 & (int)optimizations) != 0)
            return reader.ReadVariableInt64();
        return reader.ReadInt64();
    }

    internal override void WriteWithFlags(JsonWriter2 writer, long value, SchemaContext optimizations)
    {
        // Only bit 2 matters here, so a value of 3 also writes a string, while 1 writes a number.
        if ((2 & (int)optimizations) != 0)
            writer.WriteAsString(value);
        else
            writer.Write(value);
    }

    internal override JsonSchema CreateTypeInfo(SchemaContext optimizations)
    {
        // The schema is always of integer kind, whatever the string bits say.
        return ValueSerializer<long>.CreateSchema(SchemaKind.Integer, optimizations, false);
    }
}
