/*
 * Extract-document worker message holding an index type, a document and extraction options. It is
 * built either from those values or by reading them back from a stream. WriteData serializes them
 * after a leading varint.
 */
using GalnoRas.Search.Common;
using GalnoRas.Search.Options;
using System.IO;

internal sealed class DocumentIndexRequest : EnumWriterBase
{
    private readonly IndexType indexType;

    private readonly Document document;

    private readonly ExtractionOptions extractionOptions;

    public DocumentIndexRequest(IndexType indexType, Document document, ExtractionOptions extractionOptions)
        : base(WorkerMessageType.ExtractDocumentRequest)
    {
        this.indexType = indexType;
        this.document = document;
        this.extractionOptions = extractionOptions;
    }

    public DocumentIndexRequest(Stream stream)
        : base(WorkerMessageType.ExtractDocumentRequest)
    {
        // Reads the index type, then the document, then the options; the leading varint that
        // WriteData emits first is not read here.
        indexType = (IndexType)BinarySerializer.ReadVarInt(stream);
        document = Document.ReadDocument(stream);
        extractionOptions = new ExtractionOptions(stream);
    }

    public IndexType GetIndexType()
    {
        return indexType;
    }

    public Document GetDocument()
    {
        return document;
    }

    public ExtractionOptions GetExtractionOptions()
    {
        return extractionOptions;
    }

    public override void WriteData(Stream stream)
    {
        // The field order after this value must mirror the reading constructor.
        BinarySerializer.WriteVarInt((int)__n262f34f003235fd1bddaf7ea(), stream);
        BinarySerializer.WriteVarInt((int)indexType, stream);
        document.WriteSourceKind(stream);
        extractionOptions.Serialize(stream);
    }
}
