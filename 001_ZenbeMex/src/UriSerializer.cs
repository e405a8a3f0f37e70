/// <summary>
/// Converts System.Uri values to and from string values for the serializer. Read and Write handle
/// null themselves: a Null value kind reads as null, and a null Uri is written through dmvf.
/// ReadCore and WriteCore expect a value to be present. ReadCore parses directly, and WriteCore
/// reports an error for null. Writing uses OriginalString and parsing accepts relative or absolute
/// text, so a relative URI round-trips as the same text.
/// </summary>
internal sealed class UriSerializer : ValueSerializer<System.Uri> {
    public UriSerializer() {
    }

    public override System.Uri Read(ref ValueReader reader, System.Type type, SerializationContext context) {
        if (reader.amzv() != ValueKind.Null) {
            return ParseUri(ref reader);
        }

        return null;
    }

    public override void Write(JsonWriter2 writer, System.Uri value, SerializationContext context) {
        if (value == null) {
            writer.dmvf();
            return;
        }

        writer.dmuv(value.OriginalString);
    }

    internal override System.Uri ReadCore(ref ValueReader reader, System.Type type, SerializationContext context) {
        return ParseUri(ref reader);
    }

    private static System.Uri ParseUri(ref ValueReader reader) {
        System.Uri uri;
        // With RelativeOrAbsolute, relative strings parse too. When parsing fails, TryCreate sets
        // uri to null and the error reporter is called.
        if (!System.Uri.TryCreate(reader.anbj(), System.UriKind.RelativeOrAbsolute, out uri)) {
            ErrorReporter3.epjh(null);
        }

        return uri;
    }

    internal override void WriteCore(JsonWriter2 writer, System.Uri value, SerializationContext context, bool flag) {
        if (value == null) {
            ErrorReporter3.epis(StringTable.cgza(1247080929));
        }

        writer.dmut(value.OriginalString);
    }

    internal override JsonSchema GetSchema(SchemaContext context) {
        JsonSchema schema = new JsonSchema();
        schema.ebiu(SchemaKind.String);
        schema.ebip(StringTable.cgza(1247170406));
        return schema;
    }
}
