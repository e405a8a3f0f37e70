/*
 * Pairs a file header with a document GUID and two string arrays, and moves them to and from a
 * stream in one fixed order: header, GUID, resource strings, font names. The stream constructor
 * takes a header its caller has already read and reads only the remaining fields, so it and
 * Serialize must keep the same order.
 */
using System;
using System.IO;

internal sealed class ShapeMetadataRecord : ContentSerializer
{
    private Guid documentId;
    private string[] pdfResources;
    private string[] fontNames;

    /// <summary>
    /// Builds its own header and fixes the record kind to RecordKind2.VsdPdf for records created in
    /// memory.
    /// </summary>
    public ShapeMetadataRecord(int width, int height, int pageCount, int maxPageNumber, Guid documentId, string[] pdfResources, string[] fontNames)
      : base(new FileHeader(width, height, pageCount, maxPageNumber, RecordKind2.VsdPdf))
    {
        this.SetDocumentId(documentId);
        this.SetPdfResources(pdfResources);
        this.SetFontNames(fontNames);
    }

    /// <summary>
    /// Expects the stream to be positioned just past the header, since reading starts at the GUID.
    /// </summary>
    public ShapeMetadataRecord(FileHeader properties, Stream readStream)
      : base(properties)
    {
        this.SetDocumentId(BinarySerializer.ReadGuid(readStream));
        this.SetPdfResources(BinarySerializer.ReadStrings(readStream));
        this.SetFontNames(BinarySerializer.ReadStrings(readStream));
    }

    public Guid GetDocumentId() => this.documentId;

    private void SetDocumentId(Guid value) => this.documentId = value;

    public string[] GetPdfResources() => this.pdfResources;

    private void SetPdfResources(string[] value) => this.pdfResources = value;

    public string[] GetFontNames() => this.fontNames;

    private void SetFontNames(string[] value) => this.fontNames = value;

    public override void Serialize(Stream writeStream)
    {
        this.GetHeader().Save(writeStream);
        BinarySerializer.Write(this.GetDocumentId(), writeStream);
        BinarySerializer.Write(this.GetPdfResources(), writeStream);
        BinarySerializer.Write(this.GetFontNames(), writeStream);
    }
}
