/*
 * Holds a document record (a Guid, a byte payload and string tags) under a FileHeader of kind
 * Document, and moves it to and from a stream. The stream constructor takes a header that is
 * already built and reads the Guid, the bytes and the strings in that order. WriteTo saves the
 * header first, then writes the same three fields in the same order, so reading and writing must
 * change together.
 */
using System;


using System.IO;

internal sealed class DocumentRecord : ContentSerializer
{
    private System.Guid recordId;
    private byte[] recordData;
    private string[] recordTags;

    /// <summary>
    /// The four numbers become the header, with the kind fixed to Document; the arrays are kept by
    /// reference, not copied.
    /// </summary>
    public DocumentRecord(int signature, int version, int majorVersion, int minorVersion, System.Guid id, byte[] data,
        string[] tags) : base(new FileHeader(signature, version, majorVersion, minorVersion, RecordKind2.Document))
    {
        recordId = id;
        recordData = data;
        recordTags = tags;
    }

    /// <param name="header">FileHeader structure.</param>
    /// <param name="source">Stream to be read.</param>
    public DocumentRecord(FileHeader header, Stream source) : base(header)
    {
        recordId = BinarySerializer.ReadGuid(source);
        recordData = BinarySerializer.ReadBytes(source);
        recordTags = BinarySerializer.ReadStrings(source);
    }

    public System.Guid GetRecordId()
    {
        return recordId;
    }

    private void SetRecordId(System.Guid value)
    {
        recordId = value;
    }

    public byte[] GetRecordData()
    {
        return recordData;
    }

    private void SetRecordData(byte[] value)
    {
        recordData = value;
    }

    public string[] GetRecordTags()
    {
        return recordTags;
    }

    private void SetRecordTags(string[] value)
    {
        recordTags = value;
    }

    /// <summary>
    /// Stores data to stream.
    /// </summary>
    public override void WriteTo(Stream dest)
    {
        this.GetHeader().Save(dest);

        BinarySerializer.Write(GetRecordId(), dest);
        BinarySerializer.Write(GetRecordData(), dest);
        BinarySerializer.Write(GetRecordTags(), dest);
    }
}
