/// <summary>
/// Reads a tagged section of a binary stream into a document. Each record starts with a kind byte
/// and either fills one of the pending lists (string references, headers, list levels, blobs,
/// names) or adds an embedded block straight to the document. The lists are combined only after the
/// whole section is consumed, because string references and headers point into the blob store and
/// list levels into the name table, and those may come later in the stream. The lists are never
/// cleared, so a second call on one instance builds on what earlier calls read.
/// </summary>
internal sealed class DocumentBinaryReader
{
    private System.IO.BinaryReader reader;

    private ZenbeMex.Document document;

    private readonly System.Collections.Generic.List<ListLevelRecord> listLevelRecords = new System.Collections.Generic.List<ListLevelRecord>();

    private readonly System.Collections.Generic.List<StringRef> stringRefs = new System.Collections.Generic.List<StringRef>();

    private readonly System.Collections.Generic.List<RecordHeader5> headers = new System.Collections.Generic.List<RecordHeader5>();

    private readonly ByteChunkList blobs = new ByteChunkList();

    private readonly NodeList2<string> names = new NodeList2<string>();

    private readonly System.Collections.Generic.IList<string> resolvedNames = new System.Collections.Generic.List<string>();

    public DocumentBinaryReader()
    {
    }

    internal void ReadRecords(System.IO.BinaryReader binaryReader, int length, ZenbeMex.Document targetDocument)
    {
        // A zero length reads nothing, not even the marker byte.
        if (length == 0) {
            return;
        }
        reader = binaryReader;
        document = targetDocument;
        int start = (int)binaryReader.BaseStream.Position;
        // The section must begin with a 255 marker; otherwise one byte is consumed and nothing is
        // read or applied.
        if (binaryReader.ReadByte() != 255) {
            return;
        }
        // The length is counted from before the marker, so the marker is part of it: start 100 and
        // length 50 stop the loop at position 150.
        int end = start + length;
        while (binaryReader.BaseStream.Position < end) {
            // A kind byte that matches no case, like End, is passed over, and the next byte is
            // then read as a kind.
            switch ((RecordKind)binaryReader.ReadByte()) {
            case RecordKind.StringRefs:
                ReadStringRefs();
                break;
            case RecordKind.Headers:
                ReadHeaders();
                break;
            case RecordKind.ListLevels:
            case RecordKind.ListLevelsAlt:
                ReadListLevels();
                break;
            case RecordKind.Blobs:
                ReadBlobs();
                break;
            case RecordKind.Names:
                ReadNames();
                break;
            case RecordKind.EmbeddedBlock:
                ReadEmbeddedBlock();
                break;
            case RecordKind.End:
                break;
            }
        }
        ResolveNames();
        ApplyHeaders();
        ApplyListLevels();
    }

    /// <summary>
    /// Returns the live list, which stays empty until ReadRecords has resolved the string
    /// references.
    /// </summary>
    internal System.Collections.Generic.IList<string> GetResolvedNames()
    {
        return resolvedNames;
    }

    private void ReadStringRefs()
    {
        for (int count = reader.ReadInt32(), i = 0; i < count; i++) {
            stringRefs.Add(new StringRef(reader));
        }
    }

    private void ReadHeaders()
    {
        for (int count = reader.ReadInt32(), i = 0; i < count; i++) {
            headers.Add(new RecordHeader5(reader));
        }
    }

    private void ReadListLevels()
    {
        for (int count = reader.ReadInt32(), i = 0; i < count; i++) {
            listLevelRecords.Add(new ListLevelRecord(reader));
        }
    }

    private void ReadBlobs()
    {
        blobs.ReadBlobs(reader, (int)reader.BaseStream.Position, int.MaxValue);
    }

    private void ReadNames()
    {
        for (int count = reader.ReadUInt16(), i = 0; i < count; i++) {
            ReadName();
        }
    }

    private void ReadName()
    {
        // The stored index, not the read order, picks the slot, so names may arrive sparse or out
        // of order.
        int index = reader.ReadUInt16();
        string name = NameReader.ReadString(reader, true, true);
        names[index] = name;
    }

    private void ReadEmbeddedBlock()
    {
        // Steps back over the kind byte just read, so the block reader starts at that byte.
        reader.BaseStream.Position -= 1L;
        EmbeddedBlock block = new EmbeddedBlock();
        document.AddEmbeddedBlock(block.Read(reader));
    }

    private void ResolveNames()
    {
        if (stringRefs.Count == 0) {
            return;
        }
        foreach (StringRef stringRef in stringRefs) {
            // Adds one entry per string reference, in reading order, taken as text from the blob
            // at that reference's index.
            resolvedNames.Add(blobs.GetText(stringRef.Index));
        }
    }

    private void ApplyHeaders()
    {
        if (headers.Count == 0) {
            return;
        }
        // The document's settings list is replaced only when headers were read, so a section
        // without headers leaves it untouched.
        document.ResetList(new System.Collections.Generic.List<CipherSettings2>());
        foreach (RecordHeader5 header in headers) {
            // An empty header, or one whose blob index is not below the blob count, gets default
            // settings: with three blobs, index 3 fails 3 > 3.
            CipherSettings2 settings = !header.IsEmpty && blobs.GetCount() > header.BlobIndex ? new CipherSettings2(header.type, blobs.GetBlob(header.BlobIndex)) : new CipherSettings2();
            document.GetSettingsList().Add(settings);
        }
    }

    private void ApplyListLevels()
    {
        if (listLevelRecords.Count == 0) {
            return;
        }
        // Same pattern as the headers: the level list is replaced, then each record is converted
        // using the name table.
        document.ResetList(new System.Collections.Generic.List<ListLevel3>());
        foreach (ListLevelRecord record in listLevelRecords) {
            ListLevel3 level = record.ToListLevel(names);
            document.GetListLevels().Add(level);
        }
    }
}
