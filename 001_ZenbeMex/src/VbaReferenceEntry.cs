/// <summary>
/// A VBA reference of type Original that carries a library id. Writing emits fjis's output, the
/// type, the lib id and, only when a caption exists, marker 47 followed by the extended record.
/// Reading mirrors the lib id part, then consumes marker 47 if it is next and lets the base read
/// the rest.
/// </summary>
internal sealed class VbaReferenceEntry : ControlReference {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string libId;

    internal VbaReferenceEntry(string name)
        : base(name) {
    }

    internal override void WriteRecord(BinaryRecordWriter writer) {
        fjis(writer);
        writer.WriteInt((ushort) Type);
        writer.WriteString(GetLibId());
        if (StringHelper.HasContent(GetCaption())) {
            writer.WriteInt((ushort) 47);
            WriteExtendedRecord(writer);
        }
    }

    internal override void ReadRecord(BinaryRecordReader2 reader) {
        SetLibId(reader.ReadPrefixedString());
        // Peeking leaves the stream untouched when the optional marker 47 section is absent.
        if (reader.PeekUInt16() == 47) {
            reader.ReadUInt16();
            base.ReadRecord(reader);
        }
    }

    public override ZenbeMex.Vba.VbaReferenceType Type {
        get { return ZenbeMex.Vba.VbaReferenceType.Original; }
    }

    public override string LibId {
        get { return GetLibId(); }
    }

    internal string GetLibId() {
        return libId;
    }

    private void SetLibId(string value) {
        libId = value;
    }
}
