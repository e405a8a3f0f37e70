/*
 * Base for indexing event handlers: subclasses supply Start and Stop, and the protected helpers
 * forward progress, errors, path resolution and per-file argument creation to one shared event
 * hub. CalculateDocumentSize estimates a document's size from its source kind. It uses the file or
 * stream length, or the summed lengths of field values, walking extracted data recursively through
 * images and child parts, and then adds the additional fields.
 */
using GalnoRas.Search.Common;
using GalnoRas.Search.Events;
using System;
using System.Collections.Generic;

internal abstract class IndexingEventHandlerBase
{
    private readonly EventHub m_eventHub;

    public abstract void Start();

    public abstract void Stop();

    public IndexingEventHandlerBase(EventHub eventHub)
    {
        m_eventHub = eventHub;
    }

    protected void RaiseIndexingStatus(int filesTotal, int filesProcessed, int progress, string file, string data, DocumentStatus status)
    {
        m_eventHub.TriggerIndexingDocument(filesTotal, filesProcessed, progress, file, data, status);
    }

    protected ISearchIndex Hub()
    {
        return m_eventHub;
    }

    protected string ResolvePath(string data)
    {
        return m_eventHub.ResolvePath(data);
    }

    /// <summary>
    /// Returns <see cref="FileIndexingEventArgs"/> class instance.
    /// </summary>
    protected FileIndexingEventArgs CreateIndexingArgs(Document document, string fileName)
    {
        // The args come from the hub's TriggerIndexingFile, not from a local constructor.
        return m_eventHub.TriggerIndexingFile(document, fileName);
    }

    protected long CalculateDocumentSize(Document document)
    {
        long size = 0;
        // A stream document with 1000 content bytes and additional field values of lengths 3 and 5
        // yields 1008.
        switch (document.DocumentSourceKind)
        {
            case DocumentSourceKind.File:
                {
                    FileSourceDocument file = (FileSourceDocument)document;
                    size += file.GetFileLength();
                }
                break;

            case DocumentSourceKind.Stream:
                {
                    StreamDocument stream = (StreamDocument)document;
                    size += stream.GetContentStream().GetLength();
                }
                break;

            case DocumentSourceKind.Structure:
                {
                    StructuredDocument structure = (StructuredDocument)document;
                    size += GetDocumentFieldsSize(structure.GetFields());
                }
                break;

            case DocumentSourceKind.ExtractedData:
                {
                    StoredDocument extractedData = (StoredDocument)document;
                    size += GetExtractedDataSize(extractedData);
                }
                break;

            default:
                // Any kind outside the four handled ones throws instead of counting as zero.
                throw new NotSupportedException("The document source kind is not supported: " + document.DocumentSourceKind.ToString());
        }
        // Additional fields count for every handled kind, on top of the kind-specific size.
        size += GetDocumentFieldsSize(document.AdditionalFields);
        return size;
    }

    /// <summary>
    /// Sums the image fields, then the node's own fields, then each child's total by recursion, so
    /// the depth of the child tree sets the recursion depth.
    /// </summary>
    private static long GetExtractedDataSize(DocumentBase2 extractedData)
    {
        long size = 0;
        for (int i = 0; i < extractedData.Images().Count; i++)
        {
            DocumentImage image = extractedData.Images()[i];
            size += GetDocumentFieldsSize(image.Fields);
        }
        size += GetDocumentFieldsSize(extractedData.Fields());
        for (int i = 0; i < extractedData.Children().Count; i++)
        {
            DocumentNode3 part = extractedData.Children()[i];
            size += GetExtractedDataSize(part);
        }
        return size;
    }

    private static long GetDocumentFieldsSize(IList<DocumentField> fields)
    {
        // A null list counts as zero; a null value inside a non-null list would throw when its
        // Length is read.
        if (fields == null)
            return 0;
        long size = 0;
        for (int i = 0; i < fields.Count; i++)
        {
            DocumentField field = fields[i];
            size += field.Value.Length;
        }
        return size;
    }

    protected void LogError(string context, Exception exception)
    {
        // The context is joined with no separator, so "Parse: " plus the exception text forms the
        // message; the false flag is passed on to the hub.
        var message = context + exception.ToString();
        m_eventHub.TriggerIndexingDocument(message, false);
    }

    protected void LogError(Exception exception)
    {
        // An empty context leaves the message as just the exception text.
        LogError("", exception);
    }
}
