/// <summary>
/// JSON converter for DataArray. Writing emits a JSON null for a null value and otherwise lets the
/// value write itself. Reading accepts only an array start, which is parsed through
/// PrimitiveReader, or a null token, and any other token throws. The schema it reports is a node
/// flagged as the array type.
/// </summary>
internal sealed class ObjectJsonConverter : ElementReader2<DataArray> {
    public ObjectJsonConverter() {
    }
    public override void WriteJson(ValueWriter writer, DataArray value, SerializationContext context) {
        if (value == null) {
            writer.WriteNull();
            return;
        }
        value.WriteTo(writer, context);
    }
    public override DataArray ReadJson(ref Reader2 reader, System.Type type, SerializationContext context) {
        switch (reader.TokenType()) {
        case ValueKind2.StartArray:
            // The context's debug flag is always supplied here; only direct callers of ReadValue
            // can pass a null flag.
            return ReadValue(ref reader, new System.Nullable<DebugFlag>(context.GetDebugFlag()));
        case ValueKind2.Null:
            return null;
        default:
            // Objects, strings, numbers and any other non-array token are rejected with an
            // unexpected-token error.
            throw Diagnostics2.UnexpectedToken(reader.TokenType());
        }
    }
    public static DataArray ReadValue(ref Reader2 reader, System.Nullable<DebugFlag> flag) {
        // Expects the reader to be at the array start, and passes the flag through to DataArray
        // even when it is null.
        return new DataArray(PrimitiveReader.ReadArray(ref reader), flag);
    }
    internal override ConfigNode CreateSchema(SchemaContext context) {
        ConfigNode node = new ConfigNode();
        node.SetFlags(SchemaType.Array);
        return node;
    }
}
