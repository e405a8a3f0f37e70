/*
 * Indexes a document set into a search index and reports progress per document. The constructor
 * builds the extractor map and a writer chain. That chain is a compact or standard writer,
 * optionally passed to compressed text storage, and then wrapped by SearchIndexWriter under a
 * DocumentIndexer. Stop does the work: it resets the counters, records changed and new paths in
 * the metrics and asks the updater to reindex them. Then, unless cancelled, it flushes, indexes
 * every new file and document, and writes the key/value pairs. Start drops the references to the
 * shared state.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Search.Common;
using GalnoRas.Search.Events;
using GalnoRas.Search.Options;

internal sealed class IndexingJob : IndexingEventHandlerBase
{
    /// <summary>
    /// Built once from the updater's extractors and passed to every ExtractDocument call.
    /// </summary>
    private Dictionary<string, IFieldExtractor> extractors;
    private ProcessingMetrics metrics;
    private DocumentSet documentSet;
    private readonly IndexUpdater2 updater;
    private DocumentIndexer indexer;
    /// <summary>
    /// Read once from the document set and reported with every status event as the total.
    /// </summary>
    private readonly int totalCount;
    /// <summary>
    /// Along with skippedCount, this is reset at the start of Stop and incremented once per
    /// document in IndexDocument.
    /// </summary>
    private int indexedCount;
    private int skippedCount;
    private readonly SearchIndexOptions options;
    private readonly IndexSession session;

    public override void Start()
    {
        // Once the indexer is null, a later call returns at once.
        if (this.indexer == null)
            return;
        this.extractors = (Dictionary<string, IFieldExtractor>)null;
        this.metrics = (ProcessingMetrics)null;
        this.documentSet = (DocumentSet)null;
        this.indexer = (DocumentIndexer)null;
    }

    public IndexingJob(IndexUpdater2 updater, ProcessingMetrics metrics, DocumentSet documentSet, SearchIndexOptions options, IndexSession session) : base(updater.GetEventHub())
    {
        this.updater = updater;
        this.options = options;
        this.session = session;
        this.extractors = ExtractorMaps.BuildExtractorMap(updater.GetExtractors());
        this.metrics = metrics;
        this.documentSet = documentSet;
        this.totalCount = this.documentSet.GetTotalCount();
        InternTable internTable = new InternTable(updater.GetIndexCopy());
        IIndexer writer;
        // The index type picks the writer, and both writers share one intern table built over the
        // updater's index copy.
        if (updater.GetSettings().IndexType == IndexType.CompactIndex)
            writer = new CompactIndexWriter(updater, internTable);
        else
            writer = new StandardIndexWriter(updater, internTable);
        // With text storage settings present, the chosen writer is handed to
        // CompressedTextStorage, and that object becomes the writer used below.
        if (updater.GetSettings().TextStorageSettings != null)
            writer = new CompressedTextStorage(updater.GetStorage(), updater.GetSettings().TextStorageSettings.Compression, writer, updater.GetIndexCopy());
        IIndexStorage indexStorage = new SearchIndexWriter(writer, options.GetCancellation(), updater.GetSettings(), updater.GetDictionaries(), updater.GetDictionaries().Alphabet.GetCharacterTypes(), updater.GetDelimiters());
        this.indexer = new DocumentIndexer(updater.GetEventHub(), updater.GetSettings().IndexType, updater.GetDictionaries().DocumentPasswords, indexStorage, options);
    }

    public override void Stop()
    {
        this.indexedCount = 0;
        this.skippedCount = 0;
        // The array is sized to hold changed plus new paths and filled in that order. For example,
        // 2 changed and 3 new files give 5 slots: changed files at 0–1 and new ones at 2–4.
        int num1 = this.documentSet.GetChangedFiles().Count + this.documentSet.GetNewFiles().Count;
        if (num1 > 0)
        {
            string[] scanningFileList = new string[num1];
            int index1 = 0;
            foreach (IndexedDocument indexedDocument in this.documentSet.GetChangedFiles())
            {
                scanningFileList[index1] = indexedDocument.GetFilePath();
                // Changed files are recorded as pending, while new files below are recorded as
                // blocked.
                this.metrics.AddPending(indexedDocument.GetFilePath());
                ++index1;
            }
            foreach (IndexedDocument indexedDocument in this.documentSet.GetNewFiles())
            {
                scanningFileList[index1] = indexedDocument.GetFilePath();
                this.metrics.AddBlocked(indexedDocument.GetFilePath());
                ++index1;
            }
            this.updater.Reindex(scanningFileList);
        }
        // If cancellation has been requested after reindexing, no flush, indexing or key/value
        // write happens.
        if (this.options.GetCancellation() != null && this.options.GetCancellation().IsCancelled)
            return;
        this.indexer.FlushWriter();
        this.IndexAll();
        // This runs even when IndexAll returned early because of cancellation.
        this.indexer.WriteKeyValues(this.documentSet.GetKeys(), this.documentSet.GetValues());
    }

    private void IndexAll()
    {
        // New files are opened from their paths first, and then the set's own Document objects are
        // indexed.
        List<IndexedDocument> aryFileInfo = this.documentSet.GetNewFiles();
        for (int index = 0; index < aryFileInfo.Count; ++index)
        {
            // Cancellation is checked before each document. Returning here also skips the second
            // loop.
            if (this.options.GetCancellation() != null && this.options.GetCancellation().IsCancelled)
                return;
            IndexedDocument indexedDocument = aryFileInfo[index];
            try
            {
                Document document = new FileSourceDocument(indexedDocument.GetFilePath());
                this.IndexDocument(document);
            }
            catch (Exception ex)
            {
                // A failure is logged and the loop continues with the next document. A document
                // that throws is not counted and raises no status event.
                this.LogError(ex);
            }
        }
        List<Document> aryDocument = this.documentSet.GetDocuments();
        for (int index = 0; index < aryDocument.Count; ++index)
        {
            if (this.options.GetCancellation() != null && this.options.GetCancellation().IsCancelled)
                return;
            Document document = aryDocument[index];
            try
            {
                this.IndexDocument(document);
            }
            catch (Exception ex)
            {
                this.LogError(ex);
            }
        }
    }

    private void IndexDocument(Document document)
    {
        // The loaded handle is used throughout and released in the finally block.
        Document lazySource = DocumentHandles.EnsureLoaded(document);
        try
        {
            // The updater's status text is used as the encoding, or LibraryInfo.DefaultEncoding
            // when that text is empty. The resolver is consulted only while the updater is
            // suspended.
            string str1 = string.IsNullOrEmpty(this.updater.GetStatusText()) ? LibraryInfo.DefaultEncoding : this.updater.GetStatusText();
            string docEncoding;
            if (this.updater.IsSuspended())
                docEncoding = TextEncodingResolver.ResolveTextEncoding(this.Hub(), str1, lazySource);
            else
                docEncoding = str1;
            // The args may be null. When present, handlers can skip the document, supply a custom
            // extractor or replace the encoding.
            FileIndexingEventArgs indexingEventArgs = this.CreateIndexingArgs(lazySource, docEncoding);
            string documentKey = lazySource.DocumentKey;
            // Only file-sourced documents report a name. Other sources pass null.
            string name = lazySource.DocumentSourceKind == DocumentSourceKind.File ? documentKey : (string)null;
            bool shouldSkip = false;
            IFieldExtractor fieldExtractor = (IFieldExtractor)null;
            if (indexingEventArgs != null)
            {
                shouldSkip = indexingEventArgs.SkipIndexing;
                fieldExtractor = indexingEventArgs.CustomExtractor;
                docEncoding = indexingEventArgs.Encoding;
            }
            DocumentStatus documentStatus;
            if (!shouldSkip)
            {
                documentStatus = this.ProcessDocument(lazySource, fieldExtractor, docEncoding);
                // This counts every processed document, including ones whose status is
                // ProcessedWithError.
                ++this.indexedCount;
            }
            else
            {
                documentStatus = DocumentStatus.Skipped;
                ++this.skippedCount;
            }
            this.RaiseIndexingStatus(this.totalCount, this.indexedCount, this.skippedCount, documentKey, name, documentStatus);
        }
        finally
        {
            // A failure while releasing is logged rather than thrown. An exception from the try
            // body still propagates.
            try
            {
                DocumentHandles.ReleaseIfLazy(lazySource);
            }
            catch (Exception ex)
            {
                this.LogError("Lazy document closing error", ex);
            }
        }
    }

    private DocumentStatus ProcessDocument(Document document, IFieldExtractor fieldExtractor, string encoding)
    {
        Document content;
        // Separate-process extraction gets the resolved encoding with auto-detection and the
        // custom extractor turned off. A null result counts as ProcessedWithError.
        if (this.options.GetSeparateProcessOptions().ExtractInSeparateProcess)
        {
            ExtractionOptions extractionOptions = new ExtractionOptions()
            {
                CustomExtractor = (IFieldExtractor)null,
                AutoDetectEncoding = false,
                Encoding = encoding,
                UseRawTextExtraction = this.updater.IsEnabled()
            };
            this.options.GetMetadataOptions().CopyTo(extractionOptions.MetadataIndexingOptions);
            this.options.GetOcrOptions().CopyTo(extractionOptions.OcrIndexingOptions);
            // OCR settings are copied, but the connector is cleared afterwards.
            extractionOptions.OcrIndexingOptions.OcrConnector = null;
            this.options.GetImageOptions().CopyTo(extractionOptions.ImageIndexingOptions);
            ExtractedData extractedData1 = this.session.ExtractData(document, extractionOptions, this.options.GetSeparateProcessOptions().Timeout);
            if (extractedData1 == null)
                return DocumentStatus.ProcessedWithError;
            content = extractedData1.GetContent();
        }
        else
        {
            content = document;
        }
        DocumentStatus documentStatus;
        // The extracted content, or the original document, is indexed with the job-wide extractors
        // plus the per-document one.
        if (!this.indexer.ExtractDocument(content, this.extractors, fieldExtractor, encoding).IsSuccess())
        {
            documentStatus = DocumentStatus.ProcessedWithError;
        }
        else
        {
            // Size in MiB comes from the original document. The count is ceil(size / 20), at least
            // 1. For example, 45 MiB gives 2.25, rounded up to 3, and 0 bytes gives 0, raised to
            // 1.
            double size = (double)this.CalculateDocumentSize(document) / 1048576.0;
            double fileSize = size;
            long num = (long)Math.Ceiling(size / 20.0);
            if (num == 0L)
                num = 1L;
            UsageTracker.GetInstance().RecordDouble(fileSize);
            UsageTracker.GetInstance().RecordLong(num);
            this.metrics.AddAllowed(document.DocumentKey);
            this.metrics.Ratio(size);
            documentStatus = DocumentStatus.SuccessfullyProcessed;
        }
        return documentStatus;
    }
}
