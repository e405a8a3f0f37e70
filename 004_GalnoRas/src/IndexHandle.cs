/*
 * Opens an index in memory or on disk and runs indexing, updating, deleting, merging, searching,
 * highlighting and export against it. A constructor wires a shared event hub, a state holder and a
 * reader/writer lock, then opens or loads the index data. Write operations first claim the state
 * holder with an operation state, then collect changes into a DocumentSet. They then run either
 * inline or on the thread pool, and finish by releasing the state with a ReleaseLockJob and
 * recording a report. Searches rent pooled workers, build a search context and add a SearchReport
 * for every call, including empty or cancelled results.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using GalnoRas.Search;
using GalnoRas.Search.Common;
using GalnoRas.Search.Dictionaries;
using GalnoRas.Search.Events;
using GalnoRas.Search.Exceptions;
using GalnoRas.Search.Highlighters;
using GalnoRas.Search.Options;
using GalnoRas.Search.Results;

/// <summary>
/// Documents index.
/// </summary>
internal sealed partial class IndexHandle : IDisposable
{
    #region Fields and initialization

    /// <summary>
    /// Set once ReleaseResources has run, so a second Dispose call does nothing.
    /// </summary>
    private bool isDisposed;

    private readonly TempFileAllocator tempFileAllocator;
    private readonly EventHub events;
    private readonly DisposableItemList fileStorage;
    /// <summary>
    /// Pool of one ParallelExecutor; every rent in this class is paired with NotifyCompleted on
    /// both the success and the failure path.
    /// </summary>
    private readonly ObjectPool<ParallelExecutor> executorPool;
    private readonly ObjectPool<SpellSuggester> spellSuggesterPool;
    private readonly ObjectPool<BucketSet> bucketSetPool;
    private readonly ObjectPool<ISourceDocument> sourceDocumentPool;
    /// <summary>
    /// Guards exclusive operations: TryInitialize with an operation state claims it, TryInitialize
    /// with a ReleaseLockJob frees it, and FailedIndexState marks the index as unusable.
    /// </summary>
    private readonly SynchronizedStateHolder stateHolder;
    private readonly IndexRepositoryHolder repositoryHolder;
    private readonly IndexSettings settings;
    private readonly SearchIndexLogger logger;
    private readonly DictionaryRepository dictionaries;
    /// <summary>
    /// Shared reader/writer lock passed to every searcher, updater, mover and changer, so all of
    /// them coordinate on the same lock instance.
    /// </summary>
    private readonly ReaderWriterLockWrapper indexLock;
    private readonly ExtractorRegistry extractors;
    /// <summary>
    /// Collects time-stamped error lines from HandleError; CompleteReport copies them into each
    /// indexing report as tags.
    /// </summary>
    private readonly NameCollector errorMessages;
    private readonly ReportHistory reportHistory;
    private readonly SearchReportQueue searchReports;
    /// <summary>
    /// Core index data; almost every query, document listing and report value is read from it.
    /// </summary>
    private readonly SearchIndex4 indexData;
    private readonly IndexSession session;

    /// <summary>
    /// Builds all helpers before the index data exists, because the event hub needs the data
    /// reference up front. Only then does it open or load the data and create pools sized from the
    /// final settings. For a non-RAM index a missing folder throws ArgumentNullException.
    /// </summary>
    private IndexHandle(Index index, bool ramMode, string indexFolder, bool createOnDisk, IndexSettings settings)
    {
        // A null folder becomes an empty string, so the non-RAM check below and the dictionary
        // repository both see an empty path instead of null.
        var fullIndexFolder = indexFolder == null ? string.Empty : Path.GetFullPath(indexFolder);
        if (!ramMode && string.IsNullOrEmpty(fullIndexFolder))
            throw new ArgumentNullException(nameof(indexFolder));

        // Storages, repositories and workers
        this.tempFileAllocator = new TempFileAllocator();
        this.fileStorage = new DisposableItemList();
        this.repositoryHolder = new IndexRepositoryHolder();
        this.errorMessages = new NameCollector();
        this.stateHolder = new SynchronizedStateHolder();
        // The handlers registered here are removed again in ReleaseResources with equal delegates
        // built from the same methods.
        this.stateHolder.AddCompletedHandler(new ActionHandler(this.OnStatusChanged));
        this.stateHolder.AddErrorHandler(new ItemEventHandler<string>(this.OnStateError));
        // Empty placeholder handed to the event hub now and filled with the loaded index data near
        // the end of the constructor, once it exists.
        var dataReference = new IndexDataReference();
        this.events = new EventHub(index, dataReference, this.stateHolder, this.repositoryHolder);
        this.events.AddErrorHandler(new Action<string, bool>(this.HandleError));
        this.indexLock = new ReaderWriterLockWrapper();
        this.extractors = new ExtractorRegistry();
        this.dictionaries = new DictionaryRepository(fullIndexFolder, !ramMode);
        this.dictionaries.AddMessageHandler(new Action<string>(this.OnDictionaryMessage));

        // Settings and metadata
        var settings2 = settings == null ? new IndexSettings() : settings;
        // When the caller passes settings, settings2 is that same object, so this call changes the
        // caller's instance as well.
        settings2.SetInMemoryIndex(ramMode);
        // The chosen mode drives every branch below: the version check, how the data is opened,
        // the directory preparation, loading of indexed items, cleanup, and the immediate save for
        // a new on-disk index.
        var loadMode = IndexFactory.ChooseIndexMode(ramMode, createOnDisk, fullIndexFolder);
        IndexFactory.CheckIndexVersion(loadMode, fullIndexFolder);
        this.indexData = IndexFactory.OpenIndex(loadMode, settings2, fullIndexFolder);
        this.session = new IndexSession(this.events, this.indexData.GetIndexId(), this.indexData.GetSettings().IndexType);
        IndexFactory.PrepareDirectory(loadMode, fullIndexFolder);

        // Load index data
        if (loadMode == StorageMode.LoadFromDisk)
        {
            // In the disk-loaded case, the loaded data keeps its own settings. Only the custom
            // extractors and the logger from the supplied settings are copied into them.
            IndexFactory.AppendIndexedItems(this.indexData, this.tempFileAllocator, this.fileStorage);
            foreach (IFieldExtractor customExtractor in settings2.CustomExtractors)
                this.indexData.GetSettings().CustomExtractors.Add(customExtractor);
            this.indexData.GetSettings().Logger = settings2.Logger;
            // Cleanup of leftover temporary and source files runs only when loading from disk. The
            // in-memory load below performs the same copying but no deletion.
            IndexHandle.DeleteTemporaryFiles(fullIndexFolder, this.events);
            IndexHandle.DeleteOrphanedSourceFiles(fullIndexFolder, this.indexData, this.events);
        }
        else if (loadMode == StorageMode.LoadInMemoryFromDisk)
        {
            IndexFactory.AppendIndexedItems(this.indexData, this.tempFileAllocator, this.fileStorage);
            foreach (IFieldExtractor customExtractor in settings2.CustomExtractors)
                this.indexData.GetSettings().CustomExtractors.Add(customExtractor);
            this.indexData.GetSettings().Logger = settings2.Logger;
        }

        // From here on the settings are those of the opened data, not the caller's object. They
        // are made read-only before any pool, logger or report queue reads them.
        this.settings = this.indexData.GetSettings();
        this.settings.MakeReadOnly();

        // Worker pools
        this.sourceDocumentPool = new ObjectPool<ISourceDocument>(1, CreateSourceDocument);
        // The thread count from the settings sizes the spell-suggester and bucket-set pools and is
        // handed to each created executor. The source-document and executor pools hold a single
        // item.
        int threadCount = ThreadCountConverter.GetThreadCount(this.settings.SearchThreads);
        this.executorPool = new ObjectPool<ParallelExecutor>(1, pool => CreateParallelExecutor(pool, threadCount));
        this.spellSuggesterPool = new ObjectPool<SpellSuggester>(threadCount, CreateSpellSuggester);
        this.bucketSetPool = new ObjectPool<BucketSet>(threadCount, CreateBucketSet);

        this.logger = new SearchIndexLogger(this.settings);
        this.reportHistory = new ReportHistory(this.settings);
        this.searchReports = new SearchReportQueue(this.settings);
        // Completes the reference given to the event hub at the start of the constructor.
        dataReference.SetIndexData(this.indexData);

        // Dictionaries
        IndexFactory.UpdateDictionaries(loadMode, this.dictionaries);
        // A freshly created on-disk index is written out immediately, together with its
        // dictionaries, so the folder holds a complete index right after construction.
        if (loadMode == StorageMode.CreateOnDisk)
        {
            this.indexData.Save();
            this.dictionaries.SaveAll();
        }

        {
            string description = IndexFactory.DescribeMode(loadMode);
            this.logger.LogTrace(description);
        }
    }

    /// <summary>
    /// Opens an index instance.
    /// </summary>
    public static IndexHandle Open(Index index, string indexFolder, IndexSettings settings)
    {
        // Always builds a RAM-mode handle with createOnDisk false. Because of this, the
        // constructor's folder check does not reject a null folder here.
        return new IndexHandle(index, true, indexFolder, false, settings);
    }

    /// <summary>
    /// Event manager that allows to subscribe to or unsubscribe from process events.
    /// </summary>
    public EventHub GetEvents()
    {
        return this.events;
    }

    /// <summary>
    /// Gets information about the index.
    /// </summary>
    public IndexInfo GetIndexInfo()
    {
        return new IndexInfo(this.indexData.GetIndexId(), this.indexData.GetDirectory(), this.stateHolder.GetStatus(), this.indexData.GetVersion(), this.indexData.GetEntryCount(), this.indexData.GetPositionCount());
    }

    /// <summary>
    /// Repository that contains the index.
    /// </summary>
    public IndexRepository GetIndexRepository()
    {
        return this.repositoryHolder.GetRepository();
    }

    /// <summary>
    /// Index settings.
    /// </summary>
    public IndexSettings GetSettings()
    {
        return this.settings;
    }

    /// <summary>
    /// Dictionary repository of the index.
    /// </summary>
    public DictionaryRepository GetDictionaries()
    {
        return this.dictionaries;
    }

    internal Guid GetIndexId()
    {
        return this.indexData.GetIndexId();
    }

    internal string GetIndexFolder()
    {
        return this.indexData.GetDirectory();
    }

    internal string GetDocumentsFolder()
    {
        return this.indexData.GetVersion();
    }

    internal IndexStatus GetStatus()
    {
        return this.stateHolder.GetStatus();
    }

    internal bool IsBusy()
    {
        return this.stateHolder.IsAvailable();
    }

    internal ObjectPool<SpellSuggester> GetWorkerPool()
    {
        return this.spellSuggesterPool;
    }

    internal SearchIndex4 GetIndexData()
    {
        return this.indexData;
    }

    internal DisposableItemList GetFileStorage()
    {
        return this.fileStorage;
    }

    /// <summary>
    /// Closes index and releases occupied resources.
    /// </summary>
    public void Dispose()
    {
        // All cleanup happens in ReleaseResources, which is guarded by isDisposed, so repeated
        // calls are harmless.
        this.ReleaseResources();
    }

    #endregion

    #region Indexing methods

    /// <summary>
    /// Indexes specified file or folder.
    /// </summary>
    public void IndexFolder(string filePath)
    {
        string[] filePaths = { filePath };
        // A null document array is turned into an empty array by IndexCore, so only the single
        // path is collected.
        this.IndexCore(filePaths, (Document[])null, SearchDefaults.DefaultIndexingOptions);
    }

    /// <summary>
    /// Indexes specified file or folder.
    /// </summary>
    public void IndexFolderWithOptions(string filePath, IndexingOptions options)
    {
        string[] filePaths = { filePath };
        this.IndexCore(filePaths, (Document[])null, options);
    }

    /// <summary>
    /// Indexes specified files or folders.
    /// </summary>
    public void IndexPaths(string[] filePaths)
    {
        this.IndexCore(filePaths, (Document[])null, SearchDefaults.DefaultIndexingOptions);
    }

    /// <summary>
    /// Indexes specified files or folders.
    /// </summary>
    public void IndexPathsWithOptions(string[] filePaths, IndexingOptions options)
    {
        this.IndexCore(filePaths, (Document[])null, options);
    }

    /// <summary>
    /// Indexes specified documents.
    /// </summary>
    public void IndexDocuments(Document[] documents, IndexingOptions options)
    {
        this.IndexCore((string[])null, documents, options);
    }

    /// <summary>
    /// Indexes specified extracted data.
    /// </summary>
    public void IndexExtractedData(ExtractedData[] extractedData, IndexingOptions options)
    {
        // Each extracted item is unwrapped to its StoredDocument. The StoredDocument array is then
        // passed as Document[] through array covariance; IndexCore only reads from it.
        var storedDocuments = new StoredDocument[extractedData.Length];
        for (int i = 0; i < extractedData.Length; i++)
            storedDocuments[i] = extractedData[i].GetContent();
        Document[] documents = storedDocuments;
        this.IndexCore((string[])null, documents, options);
    }
    #endregion

    #region Updating methods

    /// <summary>
    /// Updates index.
    /// </summary>
    public void UpdateIndex()
    {
        // Empty path and key lists send UpdateCore through CollectPathChanges with nothing
        // removed. That rescans every indexed path for new, modified and deleted documents.
        this.UpdateCore(SearchDefaults.DefaultUpdateOptions, new FileListPair(SearchDefaults.EmptyStrings, SearchDefaults.EmptyStrings), new UpdatingIndexState(), OperationType.Updating);
    }

    /// <summary>
    /// Updates index.
    /// </summary>
    public void UpdateWithOptions(UpdateOptions options)
    {
        this.UpdateCore(options, new FileListPair(SearchDefaults.EmptyStrings, SearchDefaults.EmptyStrings), new UpdatingIndexState(), OperationType.Updating);
    }

    /// <summary>
    /// Gets indexing reports for the index.
    /// </summary>
    public IndexingReport[] GetIndexingReports()
    {
        return this.reportHistory.GetReports();
    }

    /// <summary>
    /// Gets search reports for the index.
    /// </summary>
    public SearchReport[] GetSearchReports()
    {
        return this.searchReports.GetReports();
    }
    #endregion

    #region Search methods

    /// <summary>
    /// Performs full-text search in the index.
    /// </summary>
    public SearchResult Search(string searchQuery)
    {
        return this.SearchText(searchQuery, SearchDefaults.DefaultSearchOptions);
    }

    /// <summary>
    /// Performs full-text search in the index.
    /// </summary>
    public SearchResult SearchText(string searchQuery, SearchOptions options)
    {
        // Options may be null here; ExecuteSearch then substitutes the default options, and a null
        // cancellation is replaced by the default one again further down.
        var cancellation = options == null ? SearchDefaults.DefaultCancellation : options.Cancellation;
        return this.ExecuteSearch(searchQuery, options, cancellation, (ChunkSearchToken)null, false);
    }

    /// <summary>
    /// Performs full-text search in the index.
    /// </summary>
    public SearchResult SearchByQuery(SearchQuery searchQuery)
    {
        return this.SearchByQueryWithOptions(searchQuery, SearchDefaults.DefaultSearchOptions);
    }

    /// <summary>
    /// Performs full-text search in the index.
    /// </summary>
    public SearchResult SearchByQueryWithOptions(SearchQuery searchQuery, SearchOptions options)
    {
        var cancellation = options == null ? SearchDefaults.DefaultCancellation : options.Cancellation;
        return this.ExecuteQuery(searchQuery, options, cancellation, (ChunkSearchToken)null, false);
    }

    /// <summary>
    /// Performs image search in the index.
    /// </summary>
    public ImageSearchResult SearchImage(SearchImage image, ImageSearchOptions options)
    {
        // This null check is outside the try block, so a null image throws to the caller instead
        // of producing an empty result.
        ArgumentGuard3.ThrowIfNull((object)image, "image");

        ParallelExecutor executor = null;
        try
        {
            var options2 = options == null ? SearchDefaults.DefaultImageSearchOptions : options;
            executor = this.executorPool.Rent();
            var searcher = new ImageSearcher(this.indexData, this.indexLock, executor, this.bucketSetPool);
            var result = new ImageSearchResult(searcher.Search(image, options2).ToArray());
            // The executor is marked completed before returning, and the catch block does the same
            // only if Rent succeeded. This keeps exactly one completion per rent.
            executor.NotifyCompleted();
            return result;
        }
        catch (Exception exception)
        {
            if (executor != null)
                executor.NotifyCompleted();
            this.PostError(exception.ToString());
            // Any failure during image search is reported through the event hub and returns an
            // empty frame set instead of throwing.
            return new ImageSearchResult(SearchDefaults.EmptyImageFrames);
        }
    }

    /// <summary>
    /// Performs next chunk full-text search in the index.
    /// </summary>
    public SearchResult SearchChunk(ChunkSearchToken chunkSearchToken)
    {
        return this.SearchChunkCancellable(chunkSearchToken, SearchDefaults.DefaultCancellation);
    }

    /// <summary>
    /// Performs next chunk full-text search in the index.
    /// </summary>
    public SearchResult SearchChunkCancellable(ChunkSearchToken chunkSearchToken, Cancellation cancellation)
    {
        ArgumentGuard3.ThrowIfNull((object)chunkSearchToken, "chunkSearchToken");

        // The query and options stored in the token are reused, so every chunk runs the same
        // search as the first one. Only the cancellation comes from this call.
        return this.ExecuteQuery(chunkSearchToken.GetQuery(), chunkSearchToken.GetOptions(), cancellation, chunkSearchToken, false);
    }
    #endregion

    #region Merging methods

    /// <summary>
    /// Optimizes index.
    /// </summary>
    public void OptimizeIndex()
    {
        // A null repository makes MergeCore skip type filtering, the limit check and repository
        // registration, so only this index is processed.
        this.MergeCore((IndexRepository)null, SearchDefaults.DefaultMergeOptions, new OptimizingIndexStatus(), OperationType.Optimizing);
    }

    /// <summary>
    /// Optimizes index.
    /// </summary>
    public void OptimizeWithOptions(MergeOptions options)
    {
        this.MergeCore((IndexRepository)null, options, new OptimizingIndexStatus(), OperationType.Optimizing);
    }

    /// <summary>
    /// Merges data from other index into this one.
    /// </summary>
    public void MergeIndex(Index index, MergeOptions options)
    {
        // A single index is wrapped in a new repository so that it goes through the same filtering
        // and limit checks as a multi-index merge.
        var indexes = new IndexRepository();
        indexes.AddToRepository(index);
        this.MergeCore(indexes, options, new MergingIndexState(), OperationType.Merging);
    }

    /// <summary>
    /// Merges data from other indexes into this one.
    /// </summary>
    public void MergeRepository(IndexRepository indexes, MergeOptions options)
    {
        this.MergeCore(indexes, options, new MergingIndexState(), OperationType.Merging);
    }
    #endregion

    #region Highlight methods

    /// <summary>
    /// Highlights entries of tokens found for the specified document.
    /// </summary>
    public void HighlightDocument(FoundDocument document, Highlighter highlighter)
    {
        this.HighlightDocumentWithOptions(document, highlighter, SearchDefaults.DefaultHighlightOptions);
    }

    /// <summary>
    /// Highlights entries of tokens found for the specified document.
    /// </summary>
    public void HighlightDocumentWithOptions(FoundDocument document, Highlighter highlighter, HighlightOptions options)
    {
        // The arguments are validated before the try block, so null arguments throw; failures
        // during highlighting are only posted as errors.
        ArgumentGuard3.ThrowIfNull((object)document, "document");
        ArgumentGuard3.ThrowIfNull((object)highlighter, "highlighter");
        ArgumentGuard3.ThrowIfNull((object)options, "options");

        try
        {
            // A new highlighter is built on each call from the current extractors, dictionaries
            // and custom extractors; nothing is cached between calls.
            var highlighting = new DocumentHighlighter(this.indexData, this.tempFileAllocator, this.events, this.extractors.GetExtractors(), this.GetDictionaries(), this.settings.CustomExtractors);
            highlighting.Highlight(highlighter, document, options);
        }
        catch (Exception exception)
        {
            this.PostError(exception.ToString());
        }
    }
    #endregion

    #region Document methods

    /// <summary>
    /// Gets indexed documents.
    /// </summary>
    public DocumentInfo[] GetDocumentInfos()
    {
        // Each active document is mapped to a DocumentInfo whose file type is resolved from the
        // document key. The two unnamed arguments are always null here.
        IndexedDocument[] documents = this.indexData.GetActiveDocuments(false);
        var result = new DocumentInfo[documents.Length];
        for (int i = 0; i < documents.Length; i++)
        {
            var document = documents[i];
            var filePath = document.GetDocumentKey();
            var fileType = FileTypeResolver2.FindFileType(filePath);
            result[i] = new DocumentInfo(filePath, fileType, null, null, document.GetSourceKind(), document.GetLastModified(), document.IsUpdatePending());
        }
        return result;
    }

    /// <summary>
    /// Gets documents that belong to the specified document.
    /// </summary>
    public DocumentInfo[] GetDocumentInfosFor(DocumentInfo documentInfo)
    {
        return this.indexData.GetChildDocuments(documentInfo);
    }

    /// <summary>
    /// Gets information on an indexed document by its path.
    /// Returns null if no document is indexed at the specified path.
    /// </summary>
    public DocumentInfo GetDocumentInfo(string documentPath)
    {
        // Uses the same mapping as GetDocumentInfos but for a single document looked up by path,
        // and returns null when nothing is found.
        IndexedDocument document = this.indexData.GetDocument(documentPath);
        if (document == null)
            return null;
        var filePath = document.GetDocumentKey();
        var fileType = FileTypeResolver2.FindFileType(filePath);
        var result = new DocumentInfo(filePath, fileType, null, null, document.GetSourceKind(), document.GetLastModified(), document.IsUpdatePending());
        return result;
    }

    /// <summary>
    /// Gets text from a document specified by its document information object.
    /// </summary>
    public void ExportDocumentInfo(DocumentInfo documentInfo, OutputAdapter adapter)
    {
        this.ExportDocumentInfoWithOptions(documentInfo, adapter, SearchDefaults.DefaultTextOptions);
    }

    /// <summary>
    /// Gets text from a document specified by its document information object.
    /// </summary>
    public void ExportDocumentInfoWithOptions(DocumentInfo documentInfo, OutputAdapter adapter, TextOptions options)
    {
        ArgumentGuard3.ThrowIfNull((object)documentInfo, "documentInfo");
        ArgumentGuard3.ThrowIfNull((object)adapter, "adapter");
        ArgumentGuard3.ThrowIfNull((object)options, "options");

        try
        {
            var highlighting = new DocumentHighlighter(this.indexData, this.tempFileAllocator, this.events, this.extractors.GetExtractors(), this.GetDictionaries(), this.settings.CustomExtractors);
            highlighting.Highlight(adapter, documentInfo, options);
        }
        catch (Exception exception)
        {
            this.PostError(exception.ToString());
        }
    }
    #endregion

    #region Delete methods

    /// <summary>
    /// Gets paths of documents in the index.
    /// </summary>
    public string[] GetIndexedPaths()
    {
        // Copies the entries of GetWords into a new array, so callers cannot change the stored
        // sequence through the result.
        var documents = this.indexData.GetWords().ToArray();
        return documents;
    }

    /// <summary>
    /// Deletes specified paths from the index.
    /// </summary>
    public DeleteResult DeleteDocuments(string[] paths, UpdateOptions options)
    {
        // The paths go in the first slot of the pair, which steers UpdateCore into
        // CollectPathChanges. Result is filled only if UpdateCore gets as far as collecting
        // changes, not when it returns early because the index has failed or is busy.
        var deleteData = new FileListPair(paths, SearchDefaults.EmptyStrings);
        this.UpdateCore(options, deleteData, new DeletingStatus(), OperationType.Deleting);
        return deleteData.Result;
    }

    /// <summary>
    /// Deletes documents with specified keys from the index.
    /// </summary>
    public DeleteResult DeletePaths(string[] documentKeys, UpdateOptions options)
    {
        // Keys go in the second slot. Any non-empty key array makes CollectChanges take the
        // key-deletion branch, which accepts only documents not indexed from a file path.
        var deleteData = new FileListPair(SearchDefaults.EmptyStrings, documentKeys);
        this.UpdateCore(options, deleteData, new DeletingStatus(), OperationType.Deleting);
        return deleteData.Result;
    }
    #endregion

    #region Notification methods

    public bool HandleNotification(Notification notification)
    {
        // No state claim is made here; the mover receives the shared lock and state holder and
        // decides on its own coordination.
        var mover = new DocumentMover(this.indexData, this.stateHolder, this.tempFileAllocator, this.events, this.indexLock);
        return notification.Process(mover);
    }

    public void ApplyAttributeChanges(AttributeChangeBatch change)
    {
        // Returns silently when another operation holds the state holder. The claim is always
        // released in finally, even after an error.
        if (!this.stateHolder.TryInitialize(new RenamingIndexState2()))
            return;

        try
        {
            var changer = new AttributeChanger(this.indexData, this.tempFileAllocator, this.indexLock, this.events);
            changer.Apply(change);
        }
        catch (Exception exception)
        {
            this.PostError(exception.ToString());
        }
        finally
        {
            this.stateHolder.TryInitialize(new ReleaseLockJob());
        }
    }
    #endregion

    #region Additional methods

    public string[] FindPaths(string text)
    {
        string[] result;
        try
        {
            // Any exception from the lookup is posted as an error and turned into an empty array.
            result = this.FindPathsCore(text);
        }
        catch (Exception exception)
        {
            this.PostError(exception.ToString());
            result = new string[0];
        }
        return result;
    }

    public void OptimizeStorage(bool enable)
    {
        // Unlike ApplyAttributeChanges, exceptions from the segment check are not caught here.
        // They reach the caller after finally has released the state.
        if (!this.stateHolder.TryInitialize(new CheckingSegmentsState()))
            return;

        try
        {
            var checker = new SegmentChecker(enable, this.indexData, this.fileStorage, this.events);
            checker.CheckSegments();
        }
        finally
        {
            this.stateHolder.TryInitialize(new ReleaseLockJob());
        }
    }

    /// <summary>
    /// Saves a copy of the index to the specified folder.
    /// </summary>
    public void SaveTo(string folder)
    {
        if (!this.stateHolder.TryInitialize(new IndexSaveJob()))
            return;

        try
        {
            // Both paths are normalized to forward slashes and compared case-sensitively. For
            // example, C:\Idx and C:/Idx count as the same folder, and the save then throws.
            string fullFolder = Path.GetFullPath(folder);
            string targetFolder = fullFolder.Replace('\\', '/');
            string indexFolder = this.indexData.GetDirectory().Replace('\\', '/');
            if (string.Equals(targetFolder, indexFolder))
                throw new InvalidOperationException("The index folder and save folder are the same.");

            // Order of the copy: create the folder, copy the index data, then build a fresh
            // dictionary repository there. It is cleared, filled from this index's dictionaries
            // and saved, and finally the file storage applies its text to the target.
            Directory.CreateDirectory(fullFolder);
            this.indexData.CopyTo(fullFolder);
            var dictionaries2 = new DictionaryRepository(fullFolder, true);
            dictionaries2.ClearAll();
            dictionaries2.CopyFrom(this.dictionaries, false);
            dictionaries2.SaveAll();
            this.fileStorage.ApplyText(fullFolder);
        }
        finally
        {
            this.stateHolder.TryInitialize(new ReleaseLockJob());
        }
    }
    #endregion

    #region Internal methods

    internal bool CanRunOperation(IndexOperation operation)
    {
        // Pass-throughs that let other parts of the engine test and set operation state on this
        // handle's holder, for example when this index is part of another index's merge.
        return this.stateHolder.IsFree(operation);
    }

    internal void SetOperationState(IndexOperation operation, bool value)
    {
        this.stateHolder.Release(operation, value);
    }

    internal void SetRepository(IndexRepository indexRepository)
    {
        this.repositoryHolder.SetRepository(indexRepository);
    }

    internal SearchResult ExecuteSearch(string searchString, SearchOptions searchOptions, Cancellation cancellation, ChunkSearchToken chunkSearchToken, bool async)
    {
        // The start time is taken before option resolution and parsing, so the reported duration
        // covers alias substitution and query building too.
        DateTime startTime = DateTime.Now;

        var options = IndexHandle.ResolveOptions(searchOptions);
        SearchResult result1 = this.SearchTextCore(searchString, options, cancellation == null ? SearchDefaults.DefaultCancellation : cancellation, chunkSearchToken, async);
        SearchResult result2 = result1;
        DateTime endTime = DateTime.Now;
        result2.SetTimes(startTime, endTime);

        SearchReport report = new SearchReport(startTime, endTime, searchString, options, result2);
        this.searchReports.AddReport(report);
        return result2;
    }

    internal SearchResult ExecuteQuery(SearchQuery searchQuery, SearchOptions searchOptions, Cancellation cancellation, ChunkSearchToken chunkSearchToken, bool async)
    {
        // A query that cannot be a root throws ArgumentException to the caller; this check comes
        // before any timing or report.
        if (!searchQuery.CanBeRoot())
            throw new ArgumentException("Query of type '" + searchQuery.GetTreeQueryType().ToString() + "' can not be a root query.");

        DateTime startTime = DateTime.Now;

        var options = IndexHandle.ResolveOptions(searchOptions);
        var result = this.SearchQueryCore(searchQuery, options, cancellation == null ? SearchDefaults.DefaultCancellation : cancellation, chunkSearchToken, async);
        DateTime endTime = DateTime.Now;
        result.SetTimes(startTime, endTime);

        SearchReport report = new SearchReport(startTime, endTime, searchQuery, options, result);
        this.searchReports.AddReport(report);
        return result;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Detaches the handlers registered in the constructor, releases the index data, and disposes
    /// the four pools and the file storage. It then sets the flag, so a second call does nothing.
    /// </summary>
    private void ReleaseResources()
    {
        if (this.isDisposed == false)
        {
            if (this.events != null)
                this.events.RemoveErrorHandler(new Action<string, bool>(this.HandleError));

            if (this.stateHolder != null)
            {
                this.stateHolder.RemoveCompletedHandler(new ActionHandler(this.OnStatusChanged));
                this.stateHolder.RemoveErrorHandler(new ItemEventHandler<string>(this.OnStateError));
            }

            if (this.dictionaries != null)
                this.dictionaries.RemoveMessageHandler(new Action<string>(this.OnDictionaryMessage));

            if (this.indexData != null)
                this.indexData.Release();

            if (this.executorPool != null)
                this.executorPool.Dispose();

            if (this.spellSuggesterPool != null)
                this.spellSuggesterPool.Dispose();

            if (this.bucketSetPool != null)
                this.bucketSetPool.Dispose();

            if (this.sourceDocumentPool != null)
                this.sourceDocumentPool.Dispose();

            if (this.fileStorage != null)
                this.fileStorage.Dispose();

            this.isDisposed = true;
        }
    }

    private string[] FindPathsCore(string text)
    {
        // The lookup takes the shared lock so that it can run alongside writers.
        var result = this.indexData.GetWordsForDocument(this.indexLock, text);
        return result;
    }

    private static SearchOptions ResolveOptions(SearchOptions searchOptions) { return searchOptions == null ? SearchDefaults.DefaultSearchOptions : searchOptions; }

    /// <summary>
    /// Text search runs in two guarded phases. First the string is alias-substituted, parsed and
    /// turned into a SearchQuery with a pooled source document. Then the query runs through
    /// SearchQueryCore. A failure in either phase is posted as an error and yields an empty result.
    /// </summary>
    private SearchResult SearchTextCore(string searchString, SearchOptions searchOptions, Cancellation cancellation, ChunkSearchToken chunkSearchToken, bool async)
    {
        if (cancellation.IsCancelled)
            return this.CreateCancelledResult(chunkSearchToken);

        ISourceDocument sourceDocument = null;
        SearchQuery complexQuery;
        try
        {
            // Aliases are substituted before parsing. The search-phase event carries both the
            // substituted and the original string.
            string searchString2 = this.GetDictionaries().AliasDictionary.Substitute(searchString);
            this.events.RaiseSearchPhase(SearchPhase.AliasSubstitution, new string[] { searchString2 }, searchString);

            // The source document is rented for parsing only. The finally block returns it to the
            // pool on every exit, including the early return on a parse error.
            sourceDocument = this.sourceDocumentPool.Rent();
            IComparisonTarget parsed = sourceDocument.Parse(searchString2);
            // Caption returns null when parsing succeeded; any non-null value is treated as the
            // error text.
            string parseError = parsed.Caption();
            if (parseError != null)
            {
                this.PostError(parseError);
                return this.CreateEmptyResult(async);
            }
            QueryNode queryNode = parsed.Self();
            complexQuery = sourceDocument.GetSymbols().BuildQuery(queryNode);
            queryNode.Reset();
        }
        catch (Exception exception)
        {
            this.PostError(exception.ToString());
            return this.CreateEmptyResult(async);
        }
        finally
        {
            if (sourceDocument != null)
                this.sourceDocumentPool.Return(sourceDocument);
        }

        SearchResult searchResult;
        try
        {
            // Exceptions from the query phase are caught here as well, so SearchText never throws
            // for query failures; it only posts errors.
            searchResult = this.SearchQueryCore(complexQuery, searchOptions, cancellation, chunkSearchToken, async);
        }
        catch (Exception exception)
        {
            this.PostError(exception.ToString());
            searchResult = this.CreateEmptyResult(async);
        }
        return searchResult;
    }

    /// <summary>
    /// Validates options, sets up a chunk token if one is needed, and rents an executor. It then
    /// formats and matches the query inside a SearchContext4 and collects the context's warnings
    /// into one string before asking the operation for a chunk of results.
    /// </summary>
    private SearchResult SearchQueryCore(SearchQuery searchQuery, SearchOptions searchOptions, Cancellation cancellation, ChunkSearchToken chunkSearchToken, bool async)
    {
        if (cancellation.IsCancelled)
            return this.CreateCancelledResult(chunkSearchToken);

        // Validation runs against the dictionaries, so options that refer to dictionary content
        // can fail here. The failure produces an empty result, not an exception.
        string searchOptionsError = searchOptions.GetValidationError(this.GetDictionaries());
        if (searchOptionsError != null)
        {
            this.PostError(searchOptionsError);
            return this.CreateEmptyResult(async);
        }

        // Check chunk search
        if (chunkSearchToken == null && searchOptions.IsChunkSearch)
        {
            // A first chunked search creates a token spanning documents 0 to the current entry
            // count, stamped with the index creation time. With zero entries no token is made and
            // the search runs unchunked.
            int documentCount = this.indexData.GetEntryCount();
            if (documentCount > 0)
                chunkSearchToken = new ChunkSearchToken(searchQuery, searchOptions, 0, documentCount, this.indexData.GetCreatedAt());
        }

        // Full-text search
        ParallelExecutor executor = this.executorPool.Rent();
        bool executorCompleted = false;
        try
        {
            var context = new SearchContext4(this.settings, this.events, this.dictionaries, executor, this.spellSuggesterPool, this.indexData, this.fileStorage, this.indexLock, searchOptions, cancellation, chunkSearchToken);
            string queryError = searchQuery.FormatWith(context);
            if (queryError != null)
            {
                this.PostError(queryError);
                return this.CreateEmptyResult(async);
            }
            context.Start();
            SearchOperation operation = searchQuery.CreateMatcher(context);
            context.Finish();
            string warnings = string.Join(Environment.NewLine, context.GetResults().ToArray());
            // The current token is advanced before searching, so the result carries the token for
            // the following chunk.
            ChunkSearchToken nextToken = chunkSearchToken == null ? null : chunkSearchToken.Next();
            var result = operation.SearchChunk(this.indexLock, warnings, this.indexData, searchOptions, nextToken, async);
            // The creation time stored in the token is compared with the index's current one; a
            // mismatch adds a warning but still returns the results.
            if (chunkSearchToken != null && chunkSearchToken.GetCreationTime() != this.indexData.GetCreatedAt())
                result.AppendWarning("Index has been changed since chunk search start, therefore results may be incorrect.");

            // Finalization
            executorCompleted = true;
            // The flag is set before NotifyCompleted, so the finally block notifies only on paths
            // that left early, such as a query formatting error or an exception. That gives one
            // notification per rent.
            executor.NotifyCompleted();
            operation.Release();
            // A cancellation that arrives during the search discards the found results and returns
            // a cancelled result instead.
            if (cancellation.IsCancelled)
                return this.CreateCancelledResult(chunkSearchToken);

            return result;
        }
        finally
        {
            if (!executorCompleted)
                executor.NotifyCompleted();
        }
    }

    /// <summary>
    /// Always raises a non-critical error. HandleError, registered on the same hub, records it and
    /// never marks the index as failed for it.
    /// </summary>
    private void PostError(string errorMessage)
    {
        this.events.RaiseError(errorMessage, false);
    }

    /// <summary>
    /// Shared by update and delete. It copies the options, checks the thread count, and stops when
    /// the index has failed or another operation holds the state. Then it collects changes and runs
    /// indexing inline or on the thread pool.
    /// </summary>
    private void UpdateCore(UpdateOptions options, FileListPair deleteData, IndexOperation operation, OperationType opType)
    {
        // The caller's options are cloned, so filling in a default cancellation does not change
        // the caller's object.
        UpdateOptions options2 = options.Clone();
        if (options2.Cancellation == null)
            options2.Cancellation = SearchDefaults.DefaultCancellation;
        // Threads must be 1 to 4; for example, 0 or 5 throws before any state is claimed.
        if (options2.Threads < 1 || options2.Threads > 4)
            throw new ArgumentOutOfRangeException("Threads", "The parameter must be in the range from 1 to 4.");

        if (this.IsFailed())
            return;

        if (!this.stateHolder.TryInitialize(operation))
            return;

        var report = new ProcessingMetrics();
        try
        {
            // The document count is taken before indexing, and no document limit is applied on
            // this path. RunIndexing receives false for limitApplied.
            DocumentSet changes = this.CollectChanges(deleteData);
            int documentCount = changes.GetNewDocuments().Count;
            SearchIndexOptions indexingOptions = options2.ToResolvedOptions();
            if (changes.HasChanges())
            {
                // In the async case the method returns while the state is still claimed;
                // RunIndexing releases it in its finally block through FinishOperation.
                if (options2.IsAsync)
                    ThreadPool.QueueUserWorkItem(state => this.RunIndexing(false, documentCount, changes, report, indexingOptions, opType));
                else
                    this.RunIndexing(false, documentCount, changes, report, indexingOptions, opType);
            }
            else
            {
                // With nothing to change, the state is released and a report recorded. Unlike
                // IndexCore, no operation-finished event is raised on this path.
                this.stateHolder.TryInitialize(new ReleaseLockJob());
                this.CompleteReport(report);
            }
        }
        catch (Exception exception)
        {
            // A failure while collecting changes, for example an unsupported source kind, releases
            // the state and still records a report.
            this.stateHolder.TryInitialize(new ReleaseLockJob());
            this.PostError(exception.ToString());
            this.CompleteReport(report);
        }
    }

    /// <summary>
    /// The empty result has no documents, no next token and an empty message; its aborted flag
    /// equals the async argument.
    /// </summary>
    private SearchResult CreateEmptyResult(bool async)
    {
        FoundDocument[] documents = new FoundDocument[0];
        bool hasMoreResults = false;
        string errorMessage = string.Empty;
        ChunkSearchToken chunkSearchToken = null;
        bool aborted = async;
        SearchResult result = new SearchResult(documents, hasMoreResults, errorMessage, chunkSearchToken, aborted);
        return result;
    }

    /// <summary>
    /// A cancelled result still carries the advanced token, so a chunked caller can continue with
    /// the following chunk.
    /// </summary>
    private SearchResult CreateCancelledResult(ChunkSearchToken chunkSearchToken)
    {
        var chunkSearchToken2 = chunkSearchToken == null ? null : chunkSearchToken.Next();
        var result = new SearchResult(new FoundDocument[0], false, "Operation cancelled.", chunkSearchToken2, false);
        return result;
    }

    /// <summary>
    /// Deletes top-level *.temp files in the index folder. The first failure stops the remaining
    /// deletions and is posted as a non-critical error.
    /// </summary>
    private static void DeleteTemporaryFiles(string folder, EventHub eventHub)
    {
        try
        {
            string[] temporaryFiles = Directory.GetFiles(folder, "*.temp", SearchOption.TopDirectoryOnly);
            for (int i = 0; i < temporaryFiles.Length; i++)
            {
                string tmpFile = temporaryFiles[i];
                File.Delete(tmpFile);
            }
        }
        catch (Exception exception)
        {
            eventHub.RaiseError(exception.ToString(), false);
        }
    }

    /// <summary>
    /// Removes .dat files in the Source subfolder whose numeric name is a key in neither the
    /// document-node map nor the paths-by-id map. For example, 17.dat is deleted when 17 is in
    /// neither map, while a file named notes.dat is kept because its name does not parse as an
    /// integer.
    /// </summary>
    private static void DeleteOrphanedSourceFiles(string folder, SearchIndex4 data, EventHub eventHub)
    {
        try
        {
            string folder2 = Path.Combine(folder, "Source");
            if (Directory.Exists(folder2) == false)
                return;

            string[] files = Directory.GetFiles(folder2, "*.dat", SearchOption.TopDirectoryOnly);
            for (int i = 0; i < files.Length; i++)
            {
                string file = files[i];
                int listIndex;
                if (int.TryParse(Path.GetFileNameWithoutExtension(file), out listIndex)
                    && !data.GetDocumentNodes().ContainsKey(listIndex)
                    && !data.GetPathsById().ContainsKey(listIndex))
                {
                    File.Delete(file);
                }
            }
        }
        catch (Exception exception)
        {
            eventHub.RaiseError(exception.ToString(), false);
        }
    }

    /// <summary>
    /// Indexing counterpart of UpdateCore with the same option and failure checks. It claims the
    /// state with an indexing state and applies the document limit before running. The no-change
    /// path also raises the finished event through FinishOperation.
    /// </summary>
    private void IndexCore(string[] filePaths, Document[] documents, IndexingOptions options)
    {
        IndexingOptions options2 = options.Clone();
        if (options2.Cancellation == null)
            options2.Cancellation = SearchDefaults.DefaultCancellation;
        if (options2.Threads < 1 || options2.Threads > 4)
            throw new ArgumentOutOfRangeException("Threads", "The parameter must be in the range from 1 to 4.");

        if (this.IsFailed())
            return;

        var report = new ProcessingMetrics();
        if (this.stateHolder.TryInitialize(new IndexingIndexState()))
        {
            try
            {
                // Null inputs become empty arrays, so CollectChanges can read the lengths without
                // checks.
                DocumentSet data = this.CollectChanges(filePaths == null ? SearchDefaults.EmptyStrings : filePaths, documents == null ? SearchDefaults.EmptyDocuments : documents);
                int totalCount = data.GetNewDocuments().Count;
                // totalCount is taken before truncation. RunIndexing compares it with the count
                // after truncation and posts a restriction error when documents were cut.
                bool limitApplied = this.ApplyDocumentLimit(data);
                SearchIndexOptions indexingOptions = options2.ToSnapshot();
                if (data.HasChanges())
                {
                    if (options2.IsAsync)
                        ThreadPool.QueueUserWorkItem(state => this.RunIndexing(limitApplied, totalCount, data, report, indexingOptions, OperationType.Indexing));
                    else
                        this.RunIndexing(limitApplied, totalCount, data, report, indexingOptions, OperationType.Indexing);
                }
                else
                {
                    this.CompleteReport(report);
                    this.FinishOperation(limitApplied, OperationType.Indexing);
                }
            }
            catch (Exception exception)
            {
                // When collecting or limiting throws, the state is released and the error posted.
                // A report is still added so the failed attempt appears in the history.
                this.stateHolder.TryInitialize(new ReleaseLockJob());
                this.PostError(exception.ToString());
                this.CompleteReport(report);
            }
        }
    }

    /// <summary>
    /// Stamps the finish time and copies the collected error lines and the current position, entry,
    /// document and size figures from the index. It then stores the report in the history.
    /// </summary>
    private void CompleteReport(ProcessingMetrics report)
    {
        report.Finished(DateTime.Now);
        report.Tags(this.errorMessages.ToArray());
        report.Offset(this.indexData.GetPositionCount());
        report.Priority(this.indexData.GetEntryCount());
        report.Count(this.GetDocumentInfos().Length);
        report.Size(this.indexData.GetFileSize());
        this.reportHistory.AddReport(report);
    }

    /// <summary>
    /// Builds the indexing set. Paths from both arguments are expanded into accepted files, and
    /// only files whose full name matches no active document key become new documents. Every
    /// non-path document is added as new, and any stored document with the same key is queued for
    /// deletion so that it is replaced.
    /// </summary>
    private DocumentSet CollectChanges(string[] filePaths, Document[] documents)
    {
        var paths = new List<string>(filePaths.Length);
        for (int i = 0; i < filePaths.Length; i++)
        {
            string filePath = Path.GetFullPath(filePaths[i]);
            paths.Add(filePath);
        }
        for (int i = 0; i < documents.Length; i++)
        {
            var document = documents[i];
            // Path-kind documents join the file paths, because their content is read from disk
            // through the same file scan.
            if (document.DocumentSourceKind == DocumentSourceKind.Path)
                paths.Add(document.DocumentKey);
        }

        // Passing true makes nonexistent paths post an error instead of being skipped silently.
        var newDocumentPaths = this.CollectFiles(paths, true);
        IndexedDocument[] indexedDocuments = this.indexData.GetActiveDocuments(true);
        var data = new DocumentSet(paths, new List<string>());
        for (int i = 0; i < newDocumentPaths.Count; i++)
        {
            var newDocumentPath = newDocumentPaths[i];
            bool docFound = false;
            for (int j = 0; j < indexedDocuments.Length; j++)
            {
                var document = indexedDocuments[j];
                // Key matching uses exact ordinal equality, so a file already indexed under a
                // differently cased path counts as new.
                if (newDocumentPath.FullName == document.GetDocumentKey())
                {
                    docFound = true;
                    break;
                }
            }
            if (docFound == false)
            {
                Document document = new FileSourceDocument(newDocumentPath);
                data.GetNewDocuments().Add(document);
            }
        }
        for (int i = 0; i < documents.Length; i++)
        {
            var document = documents[i];
            if (document.DocumentSourceKind != DocumentSourceKind.Path)
            {
                var storedDocument = this.indexData.GetDocument(document.DocumentKey);
                if (storedDocument != null)
                    data.GetDeletedDocuments().Add(storedDocument);
                data.GetNewDocuments().Add(document);
            }
        }
        return data;
    }

    private DocumentSet CollectChanges(FileListPair deleteData)
    {
        // Any key present selects key deletion, and the path list is then ignored entirely.
        if (deleteData.Keys.Length != 0)
            return this.CollectKeyDeletions(deleteData);

        return this.CollectPathChanges(deleteData);
    }

    /// <summary>
    /// For each key it records a success or a failure: a missing key or a path-kind document fails,
    /// while DocumentInfo, Stream or Text documents are queued for deletion. For example, three
    /// keys with one unknown and one path-kind give a result with total 3 and 2 failures.
    /// </summary>
    private DocumentSet CollectKeyDeletions(FileListPair deleteData)
    {
        string[] keys = deleteData.Keys;
        var deleteResults = new PathDeleteResult[keys.Length];
        int keyResultCount = 0;
        List<string> errors = new List<string>();
        var data = new DocumentSet(new List<string>(this.indexData.GetWords()), new List<string>());
        for (int i = 0; i < keys.Length; i++)
        {
            string key = keys[i];
            string error;
            bool success;
            var storedDocument = this.indexData.GetDocument(key);
            if (storedDocument == null)
            {
                success = false;
                error = "There is no document indexed with key: " + key;
                errors.Add(error);
                keyResultCount++;
                this.PostError(error);
            }
            else
            {
                var sourceKind = storedDocument.GetSourceKind();
                switch (sourceKind)
                {
                    case DocumentSourceKind.Path:
                        {
                            success = false;
                            error = "Use another overload of the Delete method to delete documents indexed by a path in the file system.";
                            errors.Add(error);
                            keyResultCount++;
                            this.PostError(error);
                            break;
                        }

                    case DocumentSourceKind.DocumentInfo:
                    case DocumentSourceKind.Stream:
                    case DocumentSourceKind.Text:
                        {
                            success = true;
                            error = string.Empty;
                            data.GetDeletedDocuments().Add(storedDocument);
                            break;
                        }
                    default:
                        {
                            // An unexpected source kind throws; UpdateCore catches it, releases
                            // the state and posts the exception.
                            throw new NotSupportedException("Document source kind is not supported: " + sourceKind.ToString());
                        }
                }
            }
            deleteResults[i] = new PathDeleteResult(success, error, key);
        }
        // Result is set before indexing runs, so it reflects only key validation and not whether
        // the deletion later succeeds.
        deleteData.Result = new DeleteResult(deleteResults, keys.Length, keyResultCount, errors.ToArray());
        return data;
    }

    /// <summary>
    /// Removes each requested path from the list of indexed root paths by case-insensitive match,
    /// then rescans the remaining roots. Files not yet indexed become new, while indexed documents
    /// with a changed write time or a pending update become modified. Indexed documents no longer
    /// found under the remaining roots, including those under removed roots, are queued for
    /// deletion.
    /// </summary>
    private DocumentSet CollectPathChanges(FileListPair deleteData)
    {
        string[] paths = deleteData.Paths;
        var indexedPaths = new List<string>(this.indexData.GetWords());
        List<string> normalizedPaths = new List<string>(paths.Length);
        PathDeleteResult[] deletePathResults = new PathDeleteResult[paths.Length];
        int pathResultCount = 0;
        List<string> pathErrors = new List<string>();
        for (int i = 0; i < paths.Length; i++)
        {
            string path = Path.GetFullPath(paths[i]);
            bool documentFound = false;
            // Only the entries of GetWords are matched, so a single file inside an indexed folder
            // is reported as not indexed. Only the first match is removed.
            for (int j = indexedPaths.Count - 1; j >= 0; j--)
            {
                if (string.Equals(indexedPaths[j], path, StringComparison.OrdinalIgnoreCase))
                {
                    indexedPaths.RemoveAt(j);
                    normalizedPaths.Add(path);
                    documentFound = true;
                    break;
                }
            }

            string pathError;
            if (documentFound)
                pathError = string.Empty;
            else
            {
                pathError = "The path is not indexed: " + paths[i];
                pathErrors.Add(pathError);
                pathResultCount++;
                this.PostError(pathError);
            }
            deletePathResults[i] = new PathDeleteResult(documentFound, pathError, path);
        }
        deleteData.Result = new DeleteResult(deletePathResults, paths.Length, pathResultCount, pathErrors.ToArray());

        // False here means roots that no longer exist are skipped silently; their documents then
        // fall through to the deletion check below.
        var newDocumentPaths = this.CollectFiles(indexedPaths, false);
        IndexedDocument[] resultIndexedDocuments = this.indexData.GetActiveDocuments(true);
        var data = new DocumentSet(indexedPaths, normalizedPaths);
        for (int i = 0; i < newDocumentPaths.Count; i++)
        {
            var newDocumentPath = newDocumentPaths[i];
            bool docFound = false;
            for (int j = 0; j < resultIndexedDocuments.Length; j++)
            {
                var document = resultIndexedDocuments[j];
                if (newDocumentPath.FullName == document.GetDocumentKey())
                {
                    docFound = true;
                    break;
                }
            }
            if (docFound == false)
            {
                Document document = new FileSourceDocument(newDocumentPath);
                data.GetNewDocuments().Add(document);
            }
        }
        for (int i = 0; i < resultIndexedDocuments.Length; i++)
        {
            bool unchanged = true;
            var document = resultIndexedDocuments[i];
            for (int j = 0; j < newDocumentPaths.Count; j++)
            {
                var newDocumentPath = newDocumentPaths[j];
                if (document.GetDocumentKey() == newDocumentPath.FullName)
                {
                    // Any difference in LastWriteTime marks the document as modified, whether the
                    // file got older or newer; a pending update forces it too.
                    if ((newDocumentPath.LastWriteTime != document.GetLastModified()) || document.IsUpdatePending())
                        data.GetModifiedDocuments().Add(document);
                    unchanged = false;
                    break;
                }
            }
            // A document with no matching file in the rescan is queued for deletion.
            if (unchanged)
                data.GetDeletedDocuments().Add(document);
        }
        return data;
    }

    /// <summary>
    /// Existing files are tested against the filter directly, and folders are walked recursively.
    /// Other paths are reported only when the flag is true. A null list yields an empty result.
    /// </summary>
    private List<FileInfo> CollectFiles(List<string> paths, bool useDocumentFilter)
    {
        List<FileInfo> filesToAdd = new List<FileInfo>();
        if (paths != null)
        {
            for (int i = 0; i < paths.Count; i++)
            {
                string path = paths[i];
                if (File.Exists(path))
                {
                    FileInfo file = new FileInfo(path);
                    this.AddIfAccepted(file, filesToAdd);
                }
                else if (Directory.Exists(path))
                    this.CollectFolderFiles(path, filesToAdd);
                else if (useDocumentFilter)
                    this.PostError("Path does not exist: " + path);
            }
        }
        return filesToAdd;
    }

    /// <summary>
    /// Depth-first walk that handles subfolders before the folder's own files. A folder whose
    /// listing throws is logged and treated as empty, so one unreadable folder does not stop the
    /// scan.
    /// </summary>
    private void CollectFolderFiles(string folder, List<FileInfo> filesToAdd)
    {
        string[] subFolders;
        try
        {
            subFolders = Directory.GetDirectories(folder);
        }
        catch (Exception exception)
        {
            this.logger.LogError("Error getting subdirectories: " + exception.Message);
            subFolders = new string[0];
        }
        for (int i = 0; i < subFolders.Length; i++)
        {
            string subFolder = subFolders[i];
            this.CollectFolderFiles(subFolder, filesToAdd);
        }

        string[] files;
        try
        {
            files = Directory.GetFiles(folder);
        }
        catch (Exception exception)
        {
            this.logger.LogError("Error getting files: " + exception.Message);
            files = new string[0];
        }
        for (int i = 0; i < files.Length; i++)
        {
            FileInfo file = new FileInfo(files[i]);
            this.AddIfAccepted(file, filesToAdd);
        }
    }

    /// <summary>
    /// With no document filter configured every file is accepted.
    /// </summary>
    private void AddIfAccepted(FileInfo file, List<FileInfo> filesToAdd)
    {
        DocumentFilter documentFilter = this.GetSettings().DocumentFilter;
        if (documentFilter == null || documentFilter.MatchesFile(file))
            filesToAdd.Add(file);
    }

    /// <summary>
    /// Runs the updater for the collected set. When extraction runs in a separate process, the
    /// session is pointed at the configured assembly path and reset afterwards. Errors are raised
    /// as non-critical errors, and finally always logs the finish and releases the state through
    /// FinishOperation.
    /// </summary>
    private void RunIndexing(bool limitApplied, int totalFileCount, DocumentSet data, ProcessingMetrics report, SearchIndexOptions options, OperationType opType)
    {
        try
        {
            if (options.GetSeparateProcessOptions().ExtractInSeparateProcess)
                this.session.SetSourcePath(options.GetSeparateProcessOptions().AssemblyPath);
            this.logger.LogTrace(IndexHandle.GetStartedMessage(opType));

            var updater = new IndexUpdater2(this.settings, this.indexData, options, this.fileStorage, this.tempFileAllocator, this.indexLock, this.events, this.extractors.GetExtractors(), this.dictionaries, this.settings.CustomExtractors);
            updater.ApplyChanges(data, report, options, this.session);

            // After truncation the new-document list can be shorter than the count captured
            // earlier; for example, 150 collected and 100 kept posts this message.
            if (totalFileCount > data.GetNewDocuments().Count)
            {
                string error = "Number of indexed documents is restricted.";
                this.PostError(error);
            }
            this.CompleteReport(report);
        }
        catch (Exception e)
        {
            this.events.RaiseError(e.ToString(), false);
        }
        finally
        {
            if (options.GetSeparateProcessOptions().ExtractInSeparateProcess)
                this.session.ResetIndex();
            this.logger.LogTrace(IndexHandle.GetFinishedMessage(opType));
            this.FinishOperation(limitApplied, opType);
        }
    }

    /// <summary>
    /// Checks failure and busy state, then filters the repository to indexes of this index type. It
    /// claims the state, registers a copy of the operation on the other indexes, checks the
    /// document limit, and runs Merge inline or on the thread pool. On failure both lock sets are
    /// released.
    /// </summary>
    private void MergeCore(IndexRepository indexRepository, MergeOptions options, IndexOperation operation, OperationType opType)
    {
        if (this.IsFailed())
            return;

        indexRepository = this.FilterByType(indexRepository, this.settings.IndexType);
        // The merge is refused when IsBusy reports true or when any index in the filtered
        // repository reports a change.
        if (this.IsBusy() || indexRepository != null && indexRepository.AnyIndexChanged())
        {
            this.PostError("Merged indexes must not be in progress state.");
            return;
        }

        if (!this.stateHolder.TryInitialize(operation))
            return;

        try
        {
            // Each merged index is given its own copy of the operation state; FinishMerge and the
            // catch block release them with ReleaseLockJob.
            if (indexRepository != null)
                indexRepository.Register(operation.Copy());
            // Exceeding the combined document limit throws LicenseRestrictionException, which is
            // caught below and posted as an error after both lock sets are released.
            this.CheckMergeLimit(indexRepository);
            Cancellation cancellation = options.Cancellation != null ? options.Cancellation : SearchDefaults.DefaultCancellation;
            if (options.IsAsync)
                ThreadPool.QueueUserWorkItem(state => this.Merge(indexRepository, cancellation, opType));
            else
                this.Merge(indexRepository, cancellation, opType);
        }
        catch (Exception exception)
        {
            this.stateHolder.TryInitialize(new ReleaseLockJob());
            if (indexRepository != null)
                indexRepository.Register(new ReleaseLockJob());
            this.PostError(exception.ToString());
        }
    }

    /// <summary>
    /// Keeps only indexes whose type equals this index's type, reading the other handle's settings
    /// field directly. Each mismatch posts an error but does not stop the merge; a non-null input
    /// always yields a non-null, possibly empty repository.
    /// </summary>
    private IndexRepository FilterByType(IndexRepository indexRepository, IndexType indexType)
    {
        if (indexRepository == null)
            return null;

        var result = new IndexRepository();
        foreach (Index index in indexRepository.Indexes)
        {
            if (index.GetEngine().settings.IndexType == indexType)
                result.AddToRepository(index);
            else
                this.PostError("Indexes with different types can not be merged");
        }
        return result;
    }

    /// <summary>
    /// Sums the active documents of this index and every index in the repository and asks
    /// LimitChecks whether the pair is allowed.
    /// </summary>
    private void CheckMergeLimit(IndexRepository indexRepository)
    {
        if (indexRepository == null)
            return;

        IndexedDocument[] documents = this.indexData.GetActiveDocuments(false);
        var otherDocuments = new List<IndexedDocument>();
        foreach (Index index in indexRepository.Indexes)
            otherDocuments.AddRange(index.GetEngine().GetIndexData().GetActiveDocuments(false));

        if (!LimitChecks.IsWithinLimit(documents.Length, otherDocuments.Count))
            throw new LicenseRestrictionException(string.Format(CultureInfo.InvariantCulture, EvaluationMessages3.MergeLimitMessage, 100));
    }

    /// <summary>
    /// The existing count is taken from the whole repository when this index belongs to one,
    /// otherwise from this index alone. When LimitChecks reports an excess, the new documents are
    /// cut to the remaining capacity.
    /// </summary>
    private bool ApplyDocumentLimit(DocumentSet data)
    {
        bool indexingLimited = false;
        if (data.GetNewDocumentCount() > 0)
        {
            var indexRepository = this.repositoryHolder.GetRepository();
            int indexedCount;
            if (indexRepository != null)
            {
                int totalCount = 0;
                for (int i = 0; i < indexRepository.Indexes.Length; i++)
                {
                    var index = indexRepository.Indexes[i];
                    totalCount += index.GetIndexedDocuments().Length;
                }
                indexedCount = totalCount;
            }
            else
                indexedCount = this.indexData.GetActiveDocuments(false).Length;

            indexingLimited = LimitChecks.ExceedsLimit(data.GetNewDocumentCount(), indexedCount);
            if (indexingLimited)
            {
                int countToAdd = LimitChecks.RemainingCapacity(data.GetNewDocumentCount(), indexedCount);
                data.TruncateNewDocuments(countToAdd);
            }
        }
        return indexingLimited;
    }

    /// <summary>
    /// Gets the message that an operation has started.
    /// </summary>
    private static string GetStartedMessage(OperationType opType)
    {
        switch (opType)
        {
            case OperationType.Indexing:
                return "Indexing started";

            case OperationType.Updating:
                return "Updating started";

            case OperationType.Merging:
                return "Merging started";

            case OperationType.Optimizing:
                return "Optimizing started";

            case OperationType.Deleting:
                return "Deleting started";

            default:
                throw new NotSupportedException("Operation type is not supported: " + opType.ToString());
        }
    }

    /// <summary>
    /// Gets the message that an operation has finished.
    /// </summary>
    private static string GetFinishedMessage(OperationType opType)
    {
        switch (opType)
        {
            case OperationType.Indexing:
                return "Indexing finished";

            case OperationType.Updating:
                return "Updating finished";

            case OperationType.Merging:
                return "Merging finished";

            case OperationType.Optimizing:
                return "Optimizing finished";

            case OperationType.Deleting:
                return "Deleting finished";

            default:
                throw new NotSupportedException("Operation type is not supported: " + opType.ToString());
        }
    }

    /// <summary>
    /// Chooses the finish message from the limit flag and IsEvaluationMode, then issues the release
    /// request before raising the operation-finished event.
    /// </summary>
    private void FinishOperation(bool limitApplied, OperationType operationType)
    {
        string message;
        if (limitApplied)
            message = string.Format(CultureInfo.InvariantCulture, EvaluationMessages3.IndexAddedLimitedMessage, this.GetIndexId(), 100);
        else if (!SearchRuntimeHelper.IsEvaluationMode())
            message = string.Format(CultureInfo.InvariantCulture, EvaluationMessages3.IndexAddedMessage, this.GetIndexId());
        else
            message = string.Format(CultureInfo.InvariantCulture, "Files has been added to Index {0}.", this.GetIndexId());
        this.stateHolder.TryInitialize(new ReleaseLockJob());
        this.events.RaiseOperationFinished(operationType, message);
    }

    /// <summary>
    /// Releases this index and, when a repository was merged, every index in it, then raises the
    /// finished event with either the list of merged indexes or a message naming this index.
    /// </summary>
    private void FinishMerge(IndexRepository indexRepository, OperationType operationType)
    {
        string message;
        if (indexRepository != null)
        {
            var join = indexRepository.DescribeIndexes();
            message = string.Format(CultureInfo.InvariantCulture, "Indexes have been merged.\nMerged indexes list:\n{0}", join);
        }
        else
            message = string.Format(CultureInfo.InvariantCulture, "Delta indexes in Indes {0} have been merged.", this.GetIndexId());
        this.stateHolder.TryInitialize(new ReleaseLockJob());
        if (indexRepository != null)
            indexRepository.Register(new ReleaseLockJob());
        this.events.RaiseOperationFinished(operationType, message);
    }

    /// <summary>
    /// Once a critical error has set the Failed status, every indexing, update, delete and merge
    /// call stops here with an error until the index is reloaded.
    /// </summary>
    private bool IsFailed()
    {
        if (this.stateHolder.GetStatus() == IndexStatus.Failed)
        {
            string error = "Operation can not be performed. Reload index to continue working.";
            this.PostError(error);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Handler for every error raised on the hub. A critical error switches the state holder to
    /// failed, and every error is logged and stored with the local time for later reports.
    /// </summary>
    private void HandleError(string error, bool critical)
    {
        if (critical)
            this.stateHolder.TryInitialize(new FailedIndexState());
        string criticalPrefix = critical ? "Critical error: " : "Error: ";
        if (this.logger != null)
            this.logger.LogError(criticalPrefix + error);
        DateTime time = DateTime.Now;
        this.errorMessages.AddName(time.ToString() + ": " + error);
    }

    /// <summary>
    /// Errors from the state holder and from the dictionaries are routed to the event hub as
    /// non-critical errors, so they reach HandleError like any other error.
    /// </summary>
    private void OnStateError(string message)
    {
        this.PostError(message);
    }

    private void OnStatusChanged() { this.events.RaiseStatusChanged(); }

    private void OnDictionaryMessage(string error)
    {
        this.events.RaiseError(error, false);
    }
    #endregion
}
