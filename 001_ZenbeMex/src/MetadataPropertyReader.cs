/// <summary>
/// Turns context attributes into class attributes on the field collection. A lowercased mode
/// attribute, read with an empty default, is matched against a chain of string values. Four of
/// those values share one outcome, and only the first matching branch sets a field; an unmatched
/// mode sets none. The shared bjxh and bjxi steps then run on the same context and fields. Finally,
/// two more attributes are parsed into ColorKind2 values, and each non-null result is set on two
/// distinct attribute names.
/// </summary>
internal sealed class MetadataPropertyReader : AttributeWriter {
    public MetadataPropertyReader() {
    }

    protected override void ApplyMetadata(DocumentContext5 context, FieldCollection fields) {
        string mode = ((AttributeSource)context).agtp(StringTable.cgza(1247604661), string.Empty).ToLowerInvariant();
        if (mode == StringTable.cgza(1247037715) || mode == StringTable.cgza(1247608852) || mode == StringTable.cgza(1247736803) || mode == StringTable.cgza(1247736781)) {
            fields.Set(new ClassAttribute(StringTable.cgza(1247612037), ColorKind2.ezmw));
        }
        else if (mode == StringTable.cgza(1247259707)) {
            fields.Set(new ClassAttribute(StringTable.cgza(1247612037), ColorKind2.ezmv));
        }
        else if (mode == StringTable.cgza(1247104941)) {
            fields.Set(new ClassAttribute(StringTable.cgza(1247194453), ColorKind2.eznl));
        }
        else if (mode == StringTable.cgza(1247259727)) {
            fields.Set(new ClassAttribute(StringTable.cgza(1247194453), ColorKind2.eznm));
        }
        else if (mode == StringTable.cgza(1247104922)) {
            fields.Set(new ClassAttribute(StringTable.cgza(1247612037), ColorKind2.ezmu));
        }
        else if (mode == StringTable.cgza(1246913992)) {
            fields.Set(new ClassAttribute(StringTable.cgza(1247612037), ColorKind2.ezmz));
        }
        else if (mode == StringTable.cgza(1247736787)) {
            fields.Set(new ClassAttribute(StringTable.cgza(1247612037), ColorKind2.ezpp));
        }
        AttributeWriter.bjxh(context, fields);
        AttributeWriter.bjxi(context, fields);
        ColorKind2 primaryKind = ColorKind2.ezts(((AttributeSource)context).agtp(StringTable.cgza(1247736765)));
        if (primaryKind != null) {
            fields.Set(new ClassAttribute(StringTable.cgza(1247618061), primaryKind));
            fields.Set(new ClassAttribute(StringTable.cgza(1247615968), primaryKind));
        }
        ColorKind2 secondaryKind = ColorKind2.ezts(((AttributeSource)context).agtp(StringTable.cgza(1247736744)));
        if (secondaryKind != null) {
            fields.Set(new ClassAttribute(StringTable.cgza(1247615929), secondaryKind));
            fields.Set(new ClassAttribute(StringTable.cgza(1247615912), secondaryKind));
        }
    }
}
