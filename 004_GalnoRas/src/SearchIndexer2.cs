/*
 * Serves one node's search index: search, highlight, document text, attribute and dictionary
 * requests run straight against the index and pass a reply record to GetDiagnostics().bqfh, while
 * writes are saved to files, queued, and run one at a time. ProcessNext takes the next batch from
 * operationQueue under syncRoot, reopens a failed index, and dispatches by kind to a Process
 * method that reads the files back and calls its Execute method. isProcessing keeps a single write
 * running; CompleteOperation clears it and calls ProcessNext, so the queue drains through nested
 * calls. OnErrorOccurred fills errors, which Highlight and several Execute methods reset first.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Search.Common;
using GalnoRas.Search.Results;
using GalnoRas.Search.Dictionaries;
using GalnoRas.Search.Options;
using GalnoRas.Search.Highlighters;
using GalnoRas.Search.Events;
using GalnoRas.Search.Scaling;

internal sealed partial class SearchIndexer2 : NodeContext
{
    private readonly string indexPath;
    /// <summary>
    /// Replaced by OpenIndex and set to null by CloseIndex; volatile so each thread reads the
    /// latest instance.
    /// </summary>
    private volatile GalnoRas.Search.Index index;
    /// <summary>
    /// Messages for the operation in progress: Highlight, ExecuteSynchronize, ExecuteDeletions and
    /// ExecuteAdditions assign a new list before they start, and OnErrorOccurred appends to
    /// whichever list is current.
    /// </summary>
    private volatile ErrorList errors;
    /// <summary>
    /// True while a queued write runs; it is read and written only under syncRoot, so ProcessNext
    /// starts at most one write at a time.
    /// </summary>
    private bool isProcessing;
    /// <summary>
    /// Queued file paths with their kind and id; every access goes through bhub under syncRoot.
    /// </summary>
    private readonly kcb operationQueue;
    /// <summary>
    /// DocumentKey values of additions that are queued or running; AddDocument drops a document
    /// whose key is already here.
    /// </summary>
    private readonly ThreadSafeSet pendingDocuments;
    /// <summary>
    /// Names of queued operations such as "Synchronize"; ExecuteSynchronize and
    /// ExecuteRemoveAllData remove their own name when they finish.
    /// </summary>
    private readonly ThreadSafeSet pendingOperations;
    private readonly object syncRoot = new object();

    public SearchIndexer2(int nodeIndex, string directory, SearchNetworkNode node) : base(nodeIndex, directory, node)
    {
        operationQueue = new kcb();
        pendingDocuments = new ThreadSafeSet();
        pendingOperations = new ThreadSafeSet();

        // The index lives in an "Index" subfolder of the node directory and is opened with
        // overwrite set to false.
        indexPath = Path.Combine(GetDirectory(), "Index");
        OpenIndex(false);
    }
    internal override void Initialize()
    {
        // Disposes the index opened by the constructor and detaches OnErrorOccurred, leaving index
        // null until OpenIndex runs again.
        CloseIndex();
    }
    internal override void Shutdown()
    {

    }

    public void Search(IndexDescriptor descriptor)
    {
        SearchInput input = default(SearchInput);
        SearchResult result = default(SearchResult);

        // The word forms provider is swapped only for this search: the previous one is saved here
        // and restored in finally even when Search throws; the exception still leaves the method,
        // so no record is sent.
        var previousProvider = index.Dictionaries.WordFormsProvider;
        try
        {
            if (GetIndexState().amqr() != null)
                index.Dictionaries.WordFormsProvider = GetIndexState().amqr();
            descriptor.Options().IsChunkSearch = true;
            input = descriptor.Tree();
            // A parsed query takes precedence; plain text is searched only when HasQuery is false.
            if (input.HasQuery() == true)
            {
                result = index.Search(input.GetQuery(), descriptor.Options());
            }
            else
            {
                result = index.Search(input.GetText(), descriptor.Options());
            }
        }
        finally
        {
            index.Dictionaries.WordFormsProvider = previousProvider;
        }
        // The reply carries this node's id from GetIdMap() and its index, the Major and Minor
        // values of the request's __n805860f32ba0bbbba2e99c4e(), the request id and the result;
        // most replies below follow this layout.
        var record = new SearchIndexRecord2(GetIdMap()[GetNodeIndex()], GetNodeIndex(), descriptor.__n805860f32ba0bbbba2e99c4e().GetMajor(), descriptor.__n805860f32ba0bbbba2e99c4e().GetMinor(), descriptor.Id(), result, descriptor.Positions(), descriptor.Tree(), descriptor.Options());
        GetDiagnostics().bqfh(record);
    }

    public void SearchImages(ImageSearchData data)
    {
        // No provider swap and no catch here: an exception from Search leaves the method and no
        // payload is sent.
        var result = index.Search(data.GetImage(), data.GetOptions());
        var payload = new ImageSearchPayload(GetIdMap()[GetNodeIndex()], GetNodeIndex(), data.__n805860f32ba0bbbba2e99c4e().GetMajor(), data.__n805860f32ba0bbbba2e99c4e().GetMinor(), data.GetIdentifier(), result, data.GetResultIndexes(), data.GetImage(), data.GetOptions());
        GetDiagnostics().bqfh(payload);
    }

    public void SearchNext(ChunkSearchState state)
    {
        SearchResult result = default(SearchResult);

        // Same provider swap as in Search, around continuing the search identified by
        // state.Token().
        var previousProvider = index.Dictionaries.WordFormsProvider;
        try
        {
            if (GetIndexState().amqr() != null)
                index.Dictionaries.WordFormsProvider = GetIndexState().amqr();
            result = index.SearchNext(state.Token());
        }
        finally
        {
            index.Dictionaries.WordFormsProvider = previousProvider;
        }
        var record = new SearchIndexRecord2(GetIdMap()[GetNodeIndex()], GetNodeIndex(), state.__n805860f32ba0bbbba2e99c4e().GetMajor(), state.__n805860f32ba0bbbba2e99c4e().GetMinor(), state.Id(), result, state.ChunkIds(), state.SearchIndex(), state.Options());
        GetDiagnostics().bqfh(record);
    }

    public void Highlight(HighlightRequestEvent request)
    {
        FoundDocument document = default(FoundDocument);
        Highlighter highlighter = default(Highlighter);
        HighlightOptions options = default(HighlightOptions);
        try
        {
            // Reset first so the record carries only messages raised through OnErrorOccurred
            // during this highlight.
            errors = new ErrorList();
            document = request.wue();
            highlighter = request.wuf().CreateHighlighter(GetQueue(), GetDirectory());
            options = request.wug();
            index.Highlight(document, highlighter, options);
            var content = highlighter.ReadBytes();
            var record = new DocumentRecord(GetIdMap()[GetNodeIndex()], GetNodeIndex(), request.__n805860f32ba0bbbba2e99c4e().GetMajor(), request.__n805860f32ba0bbbba2e99c4e().GetMinor(), request.wud(), content, errors.ToArray());
            GetDiagnostics().bqfh(record);
        }
        catch (Exception exception)
        {
            // Only the message is logged; the requester gets no record when any step above fails.
            GetLogger().aerj(exception.Message);
        }
    }

    public void GetIndexedDocuments(IdentifiedDocument request)
    {
        var documents = index.GetIndexedDocuments();
        var message = new DocumentListMessage(GetIdMap()[GetNodeIndex()], GetNodeIndex(), request.__n805860f32ba0bbbba2e99c4e().GetMajor(), request.__n805860f32ba0bbbba2e99c4e().GetMinor(), request.GetDocumentId(), documents);
        GetDiagnostics().bqfh(message);
    }

    public void GetIndexedDocumentItems(SearchDocument2 request)
    {
        var documents = index.GetIndexedDocumentItems(request.GetDocumentInfo());
        var message = new DocumentInfoMessage(GetIdMap()[GetNodeIndex()], GetNodeIndex(), request.__n805860f32ba0bbbba2e99c4e().GetMajor(), request.__n805860f32ba0bbbba2e99c4e().GetMinor(), request.GetDocumentId(), documents);
        GetDiagnostics().bqfh(message);
    }

    public void GetDocumentText(IndexedDocument2 request)
    {
        DocumentInfo document = default(DocumentInfo);
        OutputAdapter adapter = default(OutputAdapter);
        var output = default(byte[]);
        try
        {
            document = request.GetDocumentInfo();
            // The adapter is built from the request's extra options and output format;
            // index.GetDocumentText is given it, and adapter.ReadBytes supplies the reply bytes.
            adapter = SearchOutputSettings.CreateOutputAdapter(request.GetExtraOptions(), request.GetOutputFormat(), GetQueue(), GetDirectory());
            index.GetDocumentText(document, adapter);
            output = adapter.ReadBytes();
            var message = new OutputMessage(GetIdMap()[GetNodeIndex()], GetNodeIndex(), request.__n805860f32ba0bbbba2e99c4e().GetMajor(), request.__n805860f32ba0bbbba2e99c4e().GetMinor(), request.GetDocumentId(), output);
            GetDiagnostics().bqfh(message);
        }
        catch (Exception exception)
        {
            GetLogger().aerj(exception.Message);
        }
    }

    public void AddDocument(IndexedDocumentRecord document)
    {
        // Duplicate guard: if the DocumentKey is already pending, the call returns without queuing
        // or running ProcessNext; the key leaves the set in ExecuteAdditions after the batch is
        // reported.
        if (!pendingDocuments.TryAdd(document.GetExtractedData().GetContent().DocumentKey))
        {
            return;
        }
        // Every request method queues its item and then calls ProcessNext, so the calling thread
        // may run this and later queued operations.
        EnqueueOperation(document, ProcessingOptions2.AddDocuments, document.GetDocumentId()); ProcessNext();
    }

    public void DeleteDocument(GuidTagRecord record)
    {
        // Deletions have no pending-set guard, so the same record can be queued more than once.
        EnqueueOperation(record, ProcessingOptions2.DeleteDocuments, record.GetGuid()); ProcessNext();
    }

    public void Optimize(OptimizeTask task)
    {
        // The TryAdd result is ignored, so a second Optimize while one is pending is still queued.
        pendingOperations.TryAdd("Optimize");
        EnqueueOperation(task, ProcessingOptions2.Optimize, task.cdcl()); ProcessNext();
    }

    public void ChangeAttributes(AttributeBatchFile batch)
    {
        pendingOperations.TryAdd("ChangeAttributes");
        EnqueueOperation(batch, ProcessingOptions2.ChangeAttributes, batch.GetId()); ProcessNext();
    }

    public void RemoveAllData(IndexRebuildRequest request)
    {
        pendingOperations.TryAdd("RemoveAllData");
        EnqueueOperation(request, ProcessingOptions2.RemoveAllData, request.avcy()); ProcessNext();
    }

    public void Synchronize(ArchiveMetadata metadata)
    {
        pendingOperations.TryAdd("Synchronize");
        EnqueueOperation(metadata, ProcessingOptions2.Synchronize, metadata.GetIdentifier()); ProcessNext();
    }

    public void GetAttributes(ResourceEntry entry)
    {
        var attributes = index.GetAttributes(entry.GetName());
        var record = new GuidNamesRecord(GetIdMap()[GetNodeIndex()], GetNodeIndex(), entry.__n805860f32ba0bbbba2e99c4e().GetMajor(), entry.__n805860f32ba0bbbba2e99c4e().GetMinor(), entry.GetIdentifier(), attributes);
        GetDiagnostics().bqfh(record);
    }

    public void GetDictionaryWords(SearchDictionary dictionary)
    {
        var data = default(byte[]);
        IdentifiedBlock block = null;
        try
        {
            // cnxm picks the dictionary for the requested type, and ToBytes gives the byte array
            // sent back.
            data = index.Dictionaries.cnxm(dictionary.GetDictionaryType()).ToBytes();
            block = new IdentifiedBlock(GetIdMap()[GetNodeIndex()], GetNodeIndex(), dictionary.__n805860f32ba0bbbba2e99c4e().GetMajor(), dictionary.__n805860f32ba0bbbba2e99c4e().GetMinor(), dictionary.GetDictionaryId(), data);
            GetDiagnostics().bqfh(block);
        }
        catch (Exception exception)
        {
            GetLogger().aerj(exception.Message);
        }
    }

    public void UpdateDictionary(DictionaryEntry2 entry)
    {
        DocumentChange change = null;
        try
        {
            // The dictionary is cleared before loading, so the payload replaces its contents; if
            // LoadFromBytes throws, the clear has already happened and no DocumentChange is sent.
            var dictionary = index.Dictionaries.cnxm(entry.GetDictionaryType());
            dictionary.Clear();
            dictionary.LoadFromBytes(entry.GetPayload());
            change = new DocumentChange(GetIdMap()[GetNodeIndex()], GetNodeIndex(), entry.__n805860f32ba0bbbba2e99c4e().GetMajor(), entry.__n805860f32ba0bbbba2e99c4e().GetMinor(), entry.GetDictionaryId());
            GetDiagnostics().bqfh(change);
        }
        catch (Exception exception)
        {
            GetLogger().aerj(exception.Message);
        }
    }

    internal ThreadSafeSet GetPendingDocuments()
    {
        return pendingDocuments;
    }

    internal ThreadSafeSet GetPendingOperations()
    {
        return pendingOperations;
    }

    private void EnqueueOperation(IKeyHolder holder, ProcessingOptions2 kind, Guid id)
    {
        // The holder's data is written to a file outside the lock; only the queue insert holds
        // syncRoot, so other threads are not held during the write.
        string path = FileHelper2.WriteWithRetry(holder.__n44c5deffa74456c200a27ac1(), GetDirectory(), GetQueue(), GetLogger());
        lock (syncRoot)
        {
            operationQueue.bhub(path, kind, id);
        }
    }

    private void ProcessNext()
    {
        ErrorList items;
        ProcessingOptions2 kind;
        lock (syncRoot)
        {
            // Another operation is running; its CompleteOperation calls ProcessNext and so picks
            // up this item later.
            if (isProcessing)
            {
                return;
            }
            // bhub(out kind) returns the file paths of the next batch along with its kind.
            items = operationQueue.bhub(out kind);
            // A default kind means nothing was dequeued, so the method returns with isProcessing
            // still false.
            if (kind == default(ProcessingOptions2))
            {
                return;
            }
            // Set inside the same lock as the check, so two threads cannot both start processing.
            isProcessing = true;
        }

        try
        {
            // A failed index is closed and reopened without overwrite before any write; if it is
            // still failed, the exception below is thrown.
            if (index.GetStatus() == IndexStatus.Failed)
            {
                CloseIndex();
                OpenIndex(false);

                if (index.GetStatus() == IndexStatus.Failed)
                {
                    throw new Exception("Index reloaded with error.");
                }
            }
        }
        catch
        {
            // Clears the flag before rethrowing so later ProcessNext calls can still start;
            // without this no queued write would run again.
            lock (syncRoot)
            {
                isProcessing = false;
            }
            throw;
        }

        // Each kind has its own Process method; any other kind throws NotSupportedException.
        switch (kind)
        {
            case ProcessingOptions2.AddDocuments:
                ProcessAdditions(items);
                break;
            case ProcessingOptions2.DeleteDocuments:
                ProcessDeletions(items);
                break;
            case ProcessingOptions2.Optimize:
                ProcessOptimize(items);
                break;
            case ProcessingOptions2.ChangeAttributes:
                ProcessChangeAttributes(items);
                break;
            case ProcessingOptions2.RemoveAllData:
                ProcessRemoveAllData(items);
                break;
            case ProcessingOptions2.Synchronize:
                ProcessSynchronize(items);
                break;
            default:
                throw new NotSupportedException();
        }
    }

    private void ProcessSynchronize(ErrorList items)
    {
        // Only the first path is used; the message is read back from its file and built, header
        // first, from one MemoryStream.
        var path = items[0];
        var data = FileHelper2.ReadWithRetry(path, GetLogger(), true);
        using (var ms = new MemoryStream(data))
        {
            var metadata = new ArchiveMetadata(new FileHeader(ms), ms);
            ExecuteSynchronize(metadata);
        }
    }

    private void ExecuteSynchronize(ArchiveMetadata metadata)
    {
        try
        {
            errors = new ErrorList();
            // Tag names act as a set of known file paths; the bool values are never read, and a
            // duplicate tag makes Add throw, which is logged below with no reply.
            var knownPaths = new Dictionary<string, bool>(metadata.GetTags().Length);
            for (var i = 0; i < metadata.GetTags().Length; i++)
            {
                var name = metadata.GetTags()[i];
                knownPaths.Add(name, false);
            }

            // Example: tags {a, b} and indexed paths {a, c} leave missingPaths = {c}, so only c is
            // deleted.
            var documents = index.GetIndexedDocuments();
            var missingPaths = new List<string>();
            for (var i = 0; i < documents.Length; i++)
            {
                var filePath = documents[i].FilePath;
                if (!knownPaths.ContainsKey(filePath))
                {
                    missingPaths.Add(filePath);
                }
            }

            if (missingPaths.Count > 0)
            {
                var pathsToDelete = missingPaths.ToArray();
                var updateOptions = new UpdateOptions();
                var deleteResult = index.Delete(updateOptions, pathsToDelete);
                // Unlike ExecuteDeletions, the Delete result's errors go into the reply.
                errors.AddRange(deleteResult.Errors);
            }

            var record = new IdentifiedRecord(GetIdMap()[GetNodeIndex()], GetNodeIndex(), metadata.__n805860f32ba0bbbba2e99c4e().GetMajor(), metadata.__n805860f32ba0bbbba2e99c4e().GetMinor(), metadata.GetIdentifier(), errors.ToArray());
            GetDiagnostics().bqfh(record);
        }
        catch (Exception exception)
        {
            GetLogger().aerj(exception.Message);
        }
        finally
        {
            // Runs after a failure too, so the name is cleared and the queue moves on.
            pendingOperations.Remove("Synchronize");
            CompleteOperation();
        }
    }

    private void ProcessRemoveAllData(ErrorList items)
    {
        var path = items[0];
        var data = FileHelper2.ReadWithRetry(path, GetLogger(), true);
        using (var ms = new MemoryStream(data))
        {
            var request = new IndexRebuildRequest(new FileHeader(ms), ms);
            ExecuteRemoveAllData(request);
        }
    }

    private void ExecuteRemoveAllData(IndexRebuildRequest request)
    {
        try
        {
            // The index is disposed and opened again at the same path with overwrite true;
            // OpenIndex reattaches OnErrorOccurred to the new instance.
            CloseIndex();
            OpenIndex(true);

            // The reply echoes request.avcy(), the same value RemoveAllData used as the queue id.
            var stream = new IdentifiedStream(GetIdMap()[GetNodeIndex()], GetNodeIndex(), request.__n805860f32ba0bbbba2e99c4e().GetMajor(), request.__n805860f32ba0bbbba2e99c4e().GetMinor(), request.avcy());
            GetDiagnostics().bqfh(stream);
        }
        catch (Exception exception)
        {
            GetLogger().aerj(exception.Message);
        }
        finally
        {
            pendingOperations.Remove("RemoveAllData");
            CompleteOperation();
        }
    }

    private void ProcessChangeAttributes(ErrorList items)
    {
        var path = items[0];
        var data = FileHelper2.ReadWithRetry(path, GetLogger(), true);
        using (var ms = new MemoryStream(data))
        {
            var batch = new AttributeBatchFile(new FileHeader(ms), ms);
            // Only the first queued path is read; the parsed batch goes to bsem.
            bsem(batch);
        }
    }

    private void ProcessOptimize(ErrorList items)
    {
        var path = items[0];
        var data = FileHelper2.ReadWithRetry(path, GetLogger(), true);
        using (var ms = new MemoryStream(data))
        {
            var task = new OptimizeTask(new FileHeader(ms), ms);
            bsem(task);
        }
    }

    private void ProcessDeletions(ErrorList items)
    {
        // One record per queued file, in queue order; all are deleted in one index.Delete call.
        GuidTagRecord[] records = new GuidTagRecord[items.Count];

        for (int i = 0; i < items.Count; i++)
        {
            var path = items[i];
            var data = FileHelper2.ReadWithRetry(path, GetLogger(), true);

            using (var ms = new MemoryStream(data))
            {
                GuidTagRecord record = new GuidTagRecord(new FileHeader(ms), ms);
                records[i] = record;
            }
        }

        ExecuteDeletions(records);
    }

    private void ExecuteDeletions(GuidTagRecord[] records)
    {
        try
        {
            errors = new ErrorList();

            // The reply uses the first record's guid and its Minor value as the source node index;
            // with no records, records[0] throws inside the try, is logged, and CompleteOperation
            // still runs.
            var id = records[0].GetGuid();
            var sourceNode = records[0].__n805860f32ba0bbbba2e99c4e().GetMinor();
            var tags = new ErrorList();
            for (var i = 0; i < records.Length; i++)
            {
                tags.AddRange(records[i].GetTags());
            }
            // Example: records with tags {x} and {y, z} give paths {x, y, z}.
            var paths = tags.ToArray();
            var updateOptions = new UpdateOptions();
            // The Delete return value is not read; errors holds only messages from
            // OnErrorOccurred.
            index.Delete(updateOptions, paths);
            // Carries GetIdMap()[sourceNode] and sourceNode where other replies carry the
            // request's Major and Minor.
            var result = new ShapeMetadataRecord(GetIdMap()[GetNodeIndex()], GetNodeIndex(), GetIdMap()[sourceNode], sourceNode, id, paths, errors.ToArray());
            GetDiagnostics().bqfh(result);
        }
        catch (Exception exception)
        {
            GetLogger().aerj(exception.Message);
        }
        finally
        {
            CompleteOperation();
        }
    }

    private void ProcessAdditions(ErrorList items)
    {
        // One record per queued file, in queue order, all added by a single index.Add call.
        IndexedDocumentRecord[] records = new IndexedDocumentRecord[items.Count];

        for (int i = 0; i < items.Count; i++)
        {
            var path = items[i];
            var data = FileHelper2.ReadWithRetry(path, GetLogger(), true);

            using (var ms = new MemoryStream(data))
            {
                IndexedDocumentRecord record = new IndexedDocumentRecord(new FileHeader(ms), ms);
                records[i] = record;
            }
        }

        ExecuteAdditions(records);
    }

    private void ExecuteAdditions(IndexedDocumentRecord[] records)
    {
        try
        {
            errors = new ErrorList();

            // Id, indexing options and source node come from the first record and stand for the
            // whole batch; an empty batch throws here inside the try.
            var id = records[0].GetDocumentId();
            var indexingOptions = records[0].GetIndexingOptions();
            var sourceNode = records[0].__n805860f32ba0bbbba2e99c4e().GetMinor();
            var extractedData = new ExtractedData[records.Length];

            for (var i = 0; i < records.Length; i++)
            {
                extractedData[i] = records[i].GetExtractedData();
            }

            // IsAsync is cleared on the first record's options object before the single Add call
            // for every record in the batch.
            indexingOptions.IsAsync = false;
            index.Add(extractedData, indexingOptions);
            var keys = new string[records.Length];
            for (var i = 0; i < records.Length; i++)
            {
                keys[i] = records[i].GetExtractedData().GetContent().DocumentKey;
            }
            var header = new ArchiveHeader(GetIdMap()[GetNodeIndex()], GetNodeIndex(), GetIdMap()[sourceNode], sourceNode, id, keys, errors.ToArray());
            GetDiagnostics().bqfh(header);

            // Example: a batch with keys k1 and k2 removes both here, after which AddDocument
            // accepts those keys again.
            for (var i = 0; i < keys.Length; i++)
            {
                var key = keys[i];
                pendingDocuments.Remove(key);
            }
        }
        catch (Exception exception)
        {
            GetLogger().aerj(exception.Message);
        }
        finally
        {
            CompleteOperation();
        }
    }

    private void OnErrorOccurred(object sender, IndexErrorEventArgs e)
    {
        // Appends to whichever errors list the current operation assigned, and also logs the
        // message.
        errors.Add(e.Message);
        GetLogger().aerj(e.Message);
    }

    private void CompleteOperation()
    {
        lock (syncRoot)
        {
            // Cleared under the lock; ProcessNext, called after the lock is released, then starts
            // the next queued batch if there is one.
            isProcessing = false;
        }
        ProcessNext();
    }

    private void OpenIndex(bool overwrite)
    {
        var settings = GetConfiguration().comw();
        var indexSettings = new GalnoRas.Search.IndexSettings();
        indexSettings.UseStopWords = settings.GetUseStopWords();
        indexSettings.UseCharacterReplacements = settings.GetUseCharacterReplacements();
        // Text storage settings are null when text storage is off; otherwise they use the
        // configured compression.
        indexSettings.TextStorageSettings = settings.GetUseTextStorage() ? new TextStorageSettings(settings.GetTextStorageCompression()) : null;
        indexSettings.IndexType = settings.GetIndexType();
        indexSettings.SearchThreads = settings.GetSearchThreads();
        foreach (var extractor in GetCustomExtractors())
        {
            indexSettings.CustomExtractors.Add(extractor);
        }
        // overwrite is passed straight to the Index constructor, and the error handler is attached
        // to each new instance.
        index = new GalnoRas.Search.Index(indexPath, indexSettings, overwrite);
        index.Events.ErrorOccurred += OnErrorOccurred;
    }

    private void CloseIndex()
    {
        // Repeated calls do nothing after the first, since index is null by then.
        if (index != null)
        {
            // The handler is detached before Dispose so the old instance no longer writes into
            // errors.
            index.Events.ErrorOccurred -= OnErrorOccurred;
            index.Dispose();
            index = null;
        }
    }
}
