/*
 * Pairs a file header with a Guid document identifier. One constructor builds a new header of kind
 * Sound from dimensions; the other takes an existing header and reads the Guid from a stream.
 */
using System;
using System.IO;

internal sealed class IdentifiedDocument : ContentSerializer
{
    private Guid _documentId;

    public IdentifiedDocument(int width, int height, int left, int top, Guid documentId)
        : base(new FileHeader(width, height, left, top, RecordKind2.Sound))
    {
        SetDocumentId(documentId);
    }

    public IdentifiedDocument(FileHeader target, Stream stream) : base(target)
    {
        SetDocumentId(BinarySerializer.ReadGuid(stream));
    }

    public Guid GetDocumentId()
    {
        return _documentId;
    }

    private void SetDocumentId(Guid value)
    {
        _documentId = value;
    }

    public override void OnSave(Stream stream)
    {
        GetHeader().Save(stream);
        // The Guid is written after the header, matching the stream constructor, which reads the
        // Guid once its header is supplied.
        BinarySerializer.Write(GetDocumentId(), stream);
    }
}
