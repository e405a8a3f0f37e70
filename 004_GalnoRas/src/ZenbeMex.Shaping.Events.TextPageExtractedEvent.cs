/*
 * Reads the compressed text stored for one page back out of a search index and feeds it, field by
 * field, into an index storage. The constructor captures the working directory and settings from
 * the index status once. IndexText first adds the document. It then opens a decompressing reader
 * over the page's stored text and loops: each number read selects a document slot, that slot's
 * Value selects a folder path that is opened, and the field text is read from the same reader
 * before the storage is closed. Any exception is logged through the event hub, and the document is
 * then flagged with the failure state.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Search;
using GalnoRas.Search.Common;
using GalnoRas.Search.Events;

internal sealed class TextArchiveIndexer
{
    private readonly IIndexStorage indexStorage;
    private readonly TempFileAllocator tempFileAllocator;
    private readonly EventHub eventHub;
    private readonly string directory;
    private readonly IndexSettings indexSettings;

    /// <summary>
    /// Initializes a new instance of the <see cref="TextArchiveIndexer"/> class.
    /// </summary>
    public TextArchiveIndexer(TempFileAllocator tempFileAllocator, SearchIndex4 status, EventHub eventHub, IIndexStorage indexStorage)
    {
        this.tempFileAllocator = tempFileAllocator;
        this.eventHub = eventHub;
        this.directory = status.GetDirectory();
        this.indexSettings = status.GetSettings();
        this.indexStorage = indexStorage;
    }

    public void IndexText(SearchIndex4 status, int pageNumber, Document document, Cancellation cancellation)
    {
        // Only the catch clears this flag. AddDocumentFlag receives its negation, so the flag is
        // true exactly when reading failed.
        bool success = true;
        ((ISearchIndex2)this.indexStorage).AddDocument(document, null, null);

        try
        {
            // The text stream is looked up by page number and disposed when the loop ends or
            // throws.
            using (var compressedTextStream = status.GetTextStorage().__na4577a735f474e0b2f3f6f2a(pageNumber))
            {
                IDataSource pageStructure = CompressionFactory.CreateReader(this.indexSettings.TextStorageSettings.Compression, this.tempFileAllocator, this.directory, compressedTextStream);
                // With a null cancellation the loop runs until the reader signals the end.
                // Cancellation is checked only between fields, not while a field's text is being
                // read.
                while (cancellation == null || !cancellation.IsCancelled)
                {
                    // A negative value from GetCount marks the end of the stored text.
                    int glyphIndex = pageStructure.GetCount();
                    if (glyphIndex < 0)
                        break;

                    // For example, if GetCount returns 5 and slot 5 holds Value 2, then folder
                    // path 2 is the name passed to Open.
                    KeyValuePair<int, int> glyph = status.GetDocumentSlots()[glyphIndex];
                    string currentLine = status.GetFolderPaths()[glyph.Value];

                    ((ISearchIndex2)this.indexStorage).Open(currentLine);

                    // FieldReference wraps the same reader, so the field text is consumed from the
                    // current position before the next GetCount call reads on from there.
                    using (var stringIndexReader = new FieldReference((ICharReader)pageStructure))
                        this.indexStorage.ReadFieldText(stringIndexReader);

                    this.indexStorage.Close();
                }
            }
        }
        catch (System.Exception exception)
        {
            // One failure stops the whole page. Fields processed before the failure stay in the
            // storage, and the message includes the document key and the full exception text.
            success = false;
            this.LogError("Error during text unarchiving from " + document.DocumentKey + ".\n" + exception.ToString());
        }

        ((ISearchIndex2)this.indexStorage).AddDocumentFlag(document, !success);
    }

    private void LogError(string errorMessage)
    {
        // The second argument is false for every error logged by this class.
        this.eventHub.cnzm(errorMessage, false);
    }
}
