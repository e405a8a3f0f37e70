/// <summary>
/// Converts decimal values between ValueReader tokens and JsonWriter2 output, giving each read and
/// write method a reader or writer call of its own. The flagged methods choose between two forms by
/// SchemaContext bits, and CreateDescriptor reports the value as a number schema.
/// </summary>
internal sealed class DecimalSerializer : ValueSerializer<decimal>
{
    public DecimalSerializer()
    {
        bxtc(true);
    }

    public override decimal ReadValue(ref ValueReader reader, System.Type type, SerializationContext context)
    {
        return reader.ancj();
    }

    public override void WriteValue(JsonWriter2 writer, decimal value, SerializationContext context)
    {
        writer.dmuq(value);
    }

    internal override decimal ReadRawValue(ref ValueReader reader, System.Type type, SerializationContext context)
    {
        return reader.anck();
    }

    internal override void WriteRawValue(JsonWriter2 writer, decimal value, SerializationContext context, bool isExtensionData)
    {
        writer.dmuk(value);
    }

    internal override decimal ReadFlagged(ref ValueReader reader, SchemaContext handling, SerializationContext context)
    {
        // anck is used only when the token is a string and AllowReadingFromString is set; a string
        // token without that flag still goes to ancj.
        if (reader.amzv() == ValueKind.String && (SchemaContext.AllowReadingFromString & handling) != 0)
        {
            return reader.anck();
        }

        return reader.ancj();
    }

    internal override void WriteFlagged(JsonWriter2 writer, decimal value, SchemaContext handling)
    {
        if ((SchemaContext.WriteAsString & handling) != 0)
        {
            writer.dmuu(value);
            return;
        }

        writer.dmuq(value);
    }

    internal override JsonSchema CreateDescriptor(SchemaContext handling)
    {
        return ValueSerializer<decimal>.czqe(SchemaKind.Number, handling, false);
    }
}
