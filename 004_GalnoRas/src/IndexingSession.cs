/*
 * Runs one indexing pass over a fixed array of extracted documents. The constructor validates the
 * documents, adds their keys to the shared key set, builds an IndexingWorker, registers an idle
 * callback on it and takes an operation handle from the session registry. Start queues the
 * documents and starts the worker under that handle's id. When the worker goes idle, the session
 * raises the completion event, sets the handle's result and notifies change listeners. Release
 * unregisters the callback and disposes the worker.
 */
using GalnoRas.Search.Common;
using GalnoRas.Search.Options;
using GalnoRas.Search.Scaling.Events;
using System;
using System.Collections.Generic;
using System.Threading;

internal sealed class IndexingSession
{
    private readonly NodeEventHub _eventHub;
    private readonly ExtractedData[] _documents;
    private readonly IndexingOptions _options;
    private readonly OperationHandle _operation;
    private readonly IndexingWorker _worker;
    private Action _changeListeners;

    public IndexingSession(
        string indexPath,
        int nodeId,
        TempFileAllocator tempFileAllocator,
        Random random,
        NodeEventHub eventHub,
        ErrorLogger logger,
        IndexStorage storage,
        Dictionary<int, int> idMap,
        JobQueue jobQueue,
        SessionRegistry sessionRegistry,
        LockedStringSet documentKeys,
        FileIndexCache fileIndexCache,
        ContentHolder2 content,
        ExtractedData[] documents,
        IndexingOptions options)
    {
        // Validation runs first, so a bad array throws before any key reaches the shared set and
        // before a worker is created.
        ValidateExtractedData(documents);
        this._eventHub = eventHub;
        this._documents = documents;
        this._options = options;
        var ids = GetIds(documents);
        documentKeys.AddAll(ids);
        this._worker = new IndexingWorker(indexPath, nodeId, tempFileAllocator, random, eventHub, logger, fileIndexCache, documentKeys, storage, content, idMap, jobQueue, options, documents.Length);
        this._worker.AddIdleCallback(OnIdle);
        this._operation = sessionRegistry.CreateSession();
    }

    public void AddChangeListener(Action listener)
    {
        // Lock-free add: the combined delegate is stored only if the field still holds the value
        // read, otherwise the loop retries with the newer value.
        Action current = this._changeListeners;
        Action previous;
        do
        {
            previous = current;
            Action combined = previous + listener;
            current = Interlocked.CompareExchange(ref this._changeListeners, combined, previous);
        } while (current != previous);
    }

    public void RemoveChangeListener(Action listener)
    {
        Action current = this._changeListeners;
        Action previous;
        do
        {
            previous = current;
            // Delegate subtraction removes the last matching occurrence; a listener that is not
            // present leaves the list unchanged.
            Action reduced = previous - listener;
            current = Interlocked.CompareExchange(ref this._changeListeners, reduced, previous);
        } while (current != previous);
    }

    public void Release()
    {
        this._worker.RemoveIdleCallback(OnIdle);
        // The keys added to documentKeys in the constructor are not removed here.
        this._worker.Dispose();
    }

    public void Start()
    {
        this._worker.EnqueueExtracted(this._documents);
        this._worker.StartWorker(this._operation.GetId());
        // In synchronous mode the caller blocks on the handle, whose result OnIdle sets.
        if (!this._options.IsAsync)
        {
            this._operation.WaitForResult();
        }
    }

    public void OnOperationCompleted(ArchiveHeader header)
    {
        var id = this._operation.GetId();
        // Headers belonging to another operation are ignored.
        if (id != header.GetId())
        {
            return;
        }
        this._worker.IndexBatch(header);
    }

    public void Forward(FileMetadataRecord record)
    {
        this._worker.PurgeStaleDocuments(record);
    }

    private static void ValidateExtractedData(ExtractedData[] documents)
    {
        Dictionary<string, bool> keys = new Dictionary<string, bool>();
        for (int i = 0; i < documents.Length; i++)
        {
            ExtractedData document = documents[i];
            string key = document.GetContent().DocumentKey;
            // The dictionary serves as a key set; a repeated key throws before that document's
            // source kind is checked.
            if (keys.ContainsKey(key))
            {
                throw new InvalidOperationException("The document with the given key is already in the list: " + key);
            }
            keys.Add(key, false);
            if (document.GetContent().DocumentSourceKind != DocumentSourceKind.ExtractedData)
            {
                throw new NotSupportedException("The document source kind is not supported: " + document.GetContent().DocumentSourceKind);
            }
        }
    }

    private string[] GetIds(ExtractedData[] source)
    {
        string[] ids = new string[source.Length];
        for (int i = 0; i < source.Length; i++)
        {
            ids[i] = source[i].GetContent().DocumentKey;
        }
        return ids;
    }

    private void OnIdle()
    {
        this._eventHub.RaiseIndexingCompleted();
        this._operation.SetResult(null);
        // The field is read once, so a listener removed concurrently may still run for this
        // notification.
        this._changeListeners?.Invoke();
    }
}
