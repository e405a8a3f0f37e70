/// <summary>
/// Serializes int values: plain calls use anbt and dmus, packed calls use anbu and dmut, and tagged
/// calls choose by SchemaContext bits. Bit 1 lets a string token be read through the packed reader,
/// and bit 2 writes through dmuv.
/// </summary>
internal sealed class IntegerSerializer : ValueSerializer<int>
{
    public IntegerSerializer()
    {
        bxtc(true);
    }

    public override int ReadInt32(ref ValueReader reader, System.Type objectType, SerializationContext context)
    {
        return reader.anbt();
    }

    public override void WriteInt32(JsonWriter2 writer, int value, SerializationContext context)
    {
        writer.dmus((long) value);
    }

    internal override int ReadInt32Packed(ref ValueReader reader, System.Type objectType, SerializationContext context)
    {
        return reader.anbu();
    }

    internal override void WriteInt32Packed(JsonWriter2 writer, int value, SerializationContext context, bool writeNull)
    {
        writer.dmut(value);
    }

    internal override int ReadInt32Tagged(ref ValueReader reader, SchemaContext schemaContext, SerializationContext context)
    {
        // For example, a string token with context 3 goes to anbu, while with context 2 it goes to
        // anbt.
        if (reader.amzv() == ValueKind.String && (1 & (int) schemaContext) != 0)
        {
            return reader.anbu();
        }

        return reader.anbt();
    }

    internal override void WriteInt32Tagged(JsonWriter2 writer, int value, SchemaContext schemaContext)
    {
        // With context 2 or 3 the value goes to dmuv; with 0 or 1 it goes to dmus, as in the plain
        // write.
        if ((2 & (int) schemaContext) != 0)
        {
            writer.dmuv((long) value);
            return;
        }

        writer.dmus((long) value);
    }

    internal override JsonSchema GetSchema(SchemaContext schemaContext)
    {
        return czqe(SchemaKind.Int32, schemaContext, false);
    }
}
