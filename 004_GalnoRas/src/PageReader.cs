/*
 * Uses a new DocumentTypeMap to pick an extractor for the document type in the options, then
 * returns the pages that extractor reads from the stream.
 */
using System.IO;

internal sealed class PageReader
{
    public DocumentObject[] ReadPages(Stream stream, ExtractionOptions2 options)
    {
        DocumentTypeMap documentTypeMap = new DocumentTypeMap();
        ExtractorBase extractor = documentTypeMap.GetHandler(options.GetDocumentType());
        return extractor.Extract(stream, options);
    }
}
