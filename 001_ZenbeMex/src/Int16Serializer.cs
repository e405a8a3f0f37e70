/*
 * Reads and writes 16-bit integers for a JSON-style serializer that is marked numeric in the
 * constructor. Plain paths use numbers, packed paths read from strings and write through
 * WriteInt32, and tagged paths choose the form from flag bits in the schema context.
 */
using System;
using System.Drawing.Drawing2D;

internal sealed class Int16Serializer : ValueSerializer<short>
{
    public Int16Serializer()
    {
        SetNumeric(true);
    }
    public override short ReadPlain(ref ValueReader reader, System.Type type, SerializationContext context)
    {
        return reader.ReadInt16();
    }
    public override void WritePlain(JsonWriter2 writer, short value, SerializationContext context)
    {
        writer.WriteNumber((long)value);
    }
    internal override short ReadPacked(ref ValueReader reader, System.Type type, SerializationContext context)
    {
        return reader.ReadInt16FromString();
    }
    internal override void WritePacked(JsonWriter2 writer, short value, SerializationContext context, bool isKey)
    {
        writer.WriteInt32((int)value);
    }
    internal override short ReadTagged(ref ValueReader reader, SchemaContext schema, SerializationContext context)
    {
        // Bit 1 of the schema lets a string token be parsed as a number; without that bit, or for
        // any other token kind, a numeric read is used.
        if (reader.TokenKind() == ValueKind.String && (1 & (int)schema) != 0)
        {
            return reader.ReadInt16FromString();
        }
        return reader.ReadInt16();
    }
    internal override void WriteTagged(JsonWriter2 writer, short value, SchemaContext schema)
    {
        // Bit 2 of the schema sends the value through WriteNumberAsString, so 42 takes that path;
        // without it the value is written as a plain number.
        if ((2 & (int)schema) != 0)
        {
            writer.WriteNumberAsString((long)value);
            return;
        }
        writer.WriteNumber((long)value);
    }
    internal override JsonSchema GetWireSchema(SchemaContext schema)
    {
        return ValueSerializer<short>.CreateSchema(SchemaKind.Integer, schema, false);
    }
}
