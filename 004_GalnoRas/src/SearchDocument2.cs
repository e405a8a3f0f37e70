/*
 * A record of kind SearchDocument that pairs a document Guid with its DocumentInfo. It is built
 * either from values, which also create its FileHeader, or from a stream whose header the caller
 * has already read. Serialize writes the header, the Guid and then the DocumentInfo, the order the
 * stream constructor reads back after the header.
 */
using GalnoRas.Search.Results;
using System;
using System.IO;

internal sealed class SearchDocument2 : ContentSerializer
{
    private Guid documentId;
    private DocumentInfo documentInfo;

    public SearchDocument2(int headerValue1, int headerValue2, int headerValue3, int headerValue4, Guid documentId, DocumentInfo documentInfo)
      : base(new FileHeader(headerValue1, headerValue2, headerValue3, headerValue4, RecordKind2.SearchDocument))
    {
        this.SetDocumentId(documentId);
        this.SetDocumentInfo(documentInfo);
    }

    /// <summary>
    /// The stream must sit just past the header, because the Guid is read first and the
    /// DocumentInfo after it.
    /// </summary>
    public SearchDocument2(FileHeader header, Stream stream)
      : base(header)
    {
        this.SetDocumentId(BinarySerializer.ReadGuid(stream));
        this.SetDocumentInfo(DocumentInfo.Deserialize(stream));
    }

    public Guid GetDocumentId() => this.documentId;

    private void SetDocumentId(Guid value) => this.documentId = value;

    public DocumentInfo GetDocumentInfo() => this.documentInfo;

    private void SetDocumentInfo(DocumentInfo value) => this.documentInfo = value;

    public override void Serialize(Stream stream)
    {
        this.GetHeader().Save(stream);
        BinarySerializer.Write(this.GetDocumentId(), stream);
        this.GetDocumentInfo().Serialize(stream);
    }
}
