/*
 * Serializes byte spans: a null token reads as null and anything else as the reader's bytes,
 * writing emits the span's bytes as an array, and the schema marks the value as a string.
 */
using System;

internal sealed class BytesConverter : ConverterBase<ArraySpan<byte>>
{
    public BytesConverter()
    {
    }

    public override bool AllowsNull()
    {
        return true;
    }

    public override ArraySpan<byte> ReadValue2(ref ValueReader reader, Type type, SerializationContext context)
    {
        return (ArraySpan<byte>)(reader.GetTokenType() == ValueKind.Null ? null : reader.GetBytes());
    }

    public override void WriteValue2(JsonWriter2 writer, ArraySpan<byte> value, SerializationContext context)
    {
        writer.WriteBytes(value.ToArray());
    }

    internal override JsonSchema GetContract(SchemaContext context)
    {
        JsonSchema schema = new JsonSchema();
        schema.SetKind(SchemaKind.String);
        return schema;
    }
}
