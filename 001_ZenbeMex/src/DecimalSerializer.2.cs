/// <summary>
/// Implements the serialization and deserialization of the <see cref="decimal"/> type.
/// </summary>
internal sealed class DecimalSerializer : SerializerBase<decimal> {
    /// <summary>
    /// Initializes a new instance of the <see cref="DecimalSerializer"/> class.
    /// </summary>
    public DecimalSerializer() {
        this.SetHandlesNull(true);
    }

    public override decimal ReadDecimal(ref Reader2 reader, System.Type type, SerializationContext context) {
        // Reads the token through the number reader and casts it to decimal. Quoted text is
        // handled by ReadPrimitive instead.
        return (decimal)reader.ReadNumber();
    }

    public override void WriteDecimal(ValueWriter writer, decimal value, SerializationContext context) {
        writer.WriteNumber(value);
    }

    internal override decimal ReadPrimitive(ref Reader2 reader, System.Type type, SerializationContext context) {
        // Parses the decimal from the token's text rather than from a numeric token, unlike
        // ReadDecimal.
        return reader.ReadDecimalText();
    }

    internal override void WritePrimitive(ValueWriter writer, decimal value, SerializationContext context, bool option) {
        writer.WriteRawNumber(value);
    }

    internal override decimal ReadDecimalWithFlags(ref Reader2 reader, SchemaContext schema, SerializationContext context) {
        // Text parsing is used only when the token is a string and the ReadAsString flag is set. A
        // string token without the flag, or a numeric token with it, still goes through
        // ReadNumber.
        if (reader.GetTokenKind() == ValueKind2.String && (SchemaContext.ReadAsString & schema) != 0) {
            return reader.ReadDecimalText();
        }
        return reader.ReadNumber();
    }

    internal override void WriteDecimalWithFlags(ValueWriter writer, decimal value, SchemaContext schema) {
        // Mirrors ReadDecimalWithFlags: the WriteAsString flag selects the quoted form, and every
        // other flag combination writes a plain number.
        if ((SchemaContext.WriteAsString & schema) != 0) {
            writer.WriteString(value);
        } else {
            writer.WriteNumber(value);
        }
    }

    internal override ConfigNode CreateTypeInfo(SchemaContext schema) {
        // Describes the value as SchemaType.Decimal for whatever flags the caller passes in.
        return SerializerBase<decimal>.BuildNode(SchemaType.Decimal, schema, false);
    }
}
