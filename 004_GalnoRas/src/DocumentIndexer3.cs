/*
 * Indexes documents on a pool of background threads and reports progress through the event hub
 * inherited from IndexingEventHandlerBase. Stop first reports the files in the set's biyp and biyq
 * lists to the metrics and passes them to indexUpdater.Reindex. Unless the run is cancelled, it
 * then calls bvzw on every WorkerSlot and blocks until all workers signal completion. Each worker
 * keeps claiming the next item from NextDocument and indexes it with the DocumentIndexer taken
 * from its slot. When the supply runs out or cancellation is seen, the worker writes key values
 * and counts itself as stopped. Start releases the shared references afterwards.
 */
using System.IO;

internal sealed partial class DocumentIndexer3 : IndexingEventHandlerBase
{
    #region fields
    private readonly IndexUpdater2 indexUpdater;
    private System.Collections.Generic.Dictionary<string, GalnoRas.Search.Common.IFieldExtractor> extractors;
    private ProcessingMetrics metrics;
    private DocumentSet documents;
    private readonly SearchIndexOptions options;
    private System.Collections.Generic.Dictionary<int, GalnoRas.Search.Dictionaries.CharacterType> characterTypes;
    private InternTable internTable;
    private WorkerSlot[] workers;
    private readonly int totalCount;
    /// <summary>
    /// Both counters are incremented under statsLock. They are volatile so that
    /// RaiseIndexingStatus, which reads them outside the lock, sees the latest written values.
    /// </summary>
    private volatile int processedCount;
    private volatile int skippedCount;
    /// <summary>
    /// The next position handed out by NextDocument. It is read and incremented only under
    /// indexLock, so no two workers get the same index.
    /// </summary>
    private int nextIndex;
    private readonly object indexLock = new object();
    /// <summary>
    /// Counts workers that found no more work. It is guarded by finishLock and decides which worker
    /// finishes last.
    /// </summary>
    private int finishedWorkers;
    /// <summary>
    /// Set by the worker whose stop brings stoppedWorkers up to the worker count; Stop waits on it.
    /// </summary>
    private System.Threading.AutoResetEvent completedEvent = new System.Threading.AutoResetEvent(false);
    private readonly object finishLock = new object();
    /// <summary>
    /// Counts workers that have returned from bvzv; guarded by stopLock.
    /// </summary>
    private int stoppedWorkers;
    private readonly object stopLock = new object();

    private readonly object statsLock = new object();
    #endregion
    #region ctor
    /// <summary>
    /// Creates one background thread per configured thread count, so unfinished workers do not keep
    /// the process alive, and wraps each thread in a WorkerSlot. No thread is started here.
    /// </summary>
    public DocumentIndexer3(IndexUpdater2 _settings, SearchIndexOptions _context, ProcessingMetrics _callback, DocumentSet _docs)
        : base(_settings.GetEventHub())
    {
        indexUpdater = _settings;
        options = _context;
        extractors = ExtractorMaps.BuildExtractorMap(_settings.GetExtractors());
        metrics = _callback;
        documents = _docs;
        totalCount = _docs.biyv();
        characterTypes = _settings.GetDictionaries().Alphabet.cnwj();
        internTable = new InternTable(_settings.GetIndexCopy());
        workers = new WorkerSlot[_context.GetThreadCount()];
        for (int i = 0; i < _context.GetThreadCount(); ++i)
        {
            var thread = new System.Threading.Thread(WorkerLoop);
            thread.IsBackground = true;
            workers[i] = new WorkerSlot(_settings.GetEventHub(), thread);
        }
    }
    #endregion
    #region Disposable
    /// <summary>
    /// Drops the shared references and closes the completion event. The workers != null check makes
    /// a second call do nothing. Stop, NextDocument and WorkerLoop all use these fields, so this
    /// call belongs after indexing has finished.
    /// </summary>
    public override void Start()
    {
        if (workers != null)
        {
            characterTypes = null;
            internTable = null;
            extractors = null;
            metrics = null;
            documents = null;
            workers = null;
            completedEvent.Close();
            completedEvent = null;
        }
    }
    #endregion
    #region methods
    /// <summary>
    /// The counters restart at zero for each run. The array is sized to hold both lists, with biyp
    /// entries first (reported as pending) and biyq entries after them (reported as blocked). If
    /// cancellation is already requested, the workers are never signalled and the method returns
    /// without waiting.
    /// </summary>
    public override void Stop()
    {
        processedCount = 0;
        skippedCount = 0;
        var ct = documents.biyp().Count + documents.biyq().Count;
        if (ct > 0)
        {
            var files = new string[ct];
            int index = 0;
            foreach (var file in documents.biyp())
            {
                files[index] = file.aptl();
                metrics.AddPending(file.aptl());
                ++index;
            }
            foreach (var doc in documents.biyq())
            {
                files[index] = doc.aptl();
                metrics.AddBlocked(doc.aptl());
                ++index;
            }
            indexUpdater.Reindex(files);
        }
        if (options.GetCancellation() == null || !options.GetCancellation().IsCancelled)
        {
            for (int i = 0; i < workers.Length; ++i)
                workers[i].bvzw();
            completedEvent.WaitOne();
        }
    }
    /// <summary>
    /// Indexes one document and raises a status event with the running counts. The encoding starts
    /// as the updater's status text, or LibraryInfo.DefaultEncoding when that text is empty. When
    /// IsSuspended is true the encoding is resolved per document instead. Indexing arguments, when
    /// present, can skip the document or override the extractor and the encoding.
    /// </summary>
    private void IndexDocument(DocumentIndexer _indexer, GalnoRas.Search.Common.Document _doc)
    {
        var document = DocumentHandles.EnsureLoaded(_doc);
        try
        {
            var custom = string.IsNullOrEmpty(indexUpdater.GetStatusText()) ? LibraryInfo.DefaultEncoding : indexUpdater.GetStatusText();
            string encoding;
            if (indexUpdater.IsSuspended())
                encoding = TextEncodingResolver.ResolveTextEncoding(Hub(), custom, document);
            else
                encoding = custom;
            var args = CreateIndexingArgs(document, encoding);
            var fileKey = document.DocumentKey;
            // The file key is passed as extra info only for file-based documents; documents from
            // other sources get null.
            string info = (document.DocumentSourceKind == GalnoRas.Search.Common.DocumentSourceKind.File) ? fileKey : null;
            bool skip = false;
            GalnoRas.Search.Common.IFieldExtractor fieldExtractor = null;
            if (args != null)
            {
                skip = args.SkipIndexing;
                fieldExtractor = args.CustomExtractor;
                encoding = args.Encoding;
            }
            GalnoRas.Search.Common.DocumentStatus status;
            if (!skip)
            {
                if (_indexer.ExtractDocument(document, extractors, fieldExtractor, encoding).aloo())
                {
                    // The size is divided by 1048576 and counted in blocks of 20, rounded up, with
                    // a minimum of one. For example, 47185920 gives 45.0 and Ceiling(2.25) = 3,
                    // while a size of 0 gives 0, which is raised to 1.
                    var size = CalculateDocumentSize(document) / 1048576.0;
                    var units = (long)System.Math.Ceiling(size / 20d);
                    if (units == 0)
                        units = 1;
                    // The usage tracker and the metrics are shared by all workers, so updates to
                    // them are serialised on statsLock.
                    lock (statsLock)
                    {
                        UsageTracker.GetInstance().RecordDouble(size);
                        UsageTracker.GetInstance().RecordLong(units);
                        metrics.AddAllowed(fileKey);
                        metrics.Ratio(size);
                    }
                    status = GalnoRas.Search.Common.DocumentStatus.SuccessfullyProcessed;
                }
                else
                {
                    status = GalnoRas.Search.Common.DocumentStatus.ProcessedWithError;
                }
                // Successful documents and documents with errors both count as processed.
                lock (statsLock) { ++processedCount; }
            }
            else
            {
                lock (statsLock) { ++skippedCount; }
                status = GalnoRas.Search.Common.DocumentStatus.Skipped;
            }
            // The counts are read after the lock is released, so they may already include
            // increments made by other workers.
            RaiseIndexingStatus(totalCount, processedCount, skippedCount, fileKey, info, status);
        }
        finally
        {
            // The lazy release runs even when indexing throws. A failure during the release is
            // logged rather than rethrown, so it does not replace an exception already in flight.
            try { DocumentHandles.ReleaseIfLazy(document); }
            catch (System.Exception e) { LogError("Lazy document closing error", e); }
        }
    }
    /// <summary>
    /// The thread argument is cast to WorkerSlot, so each thread has to be started with a slot as
    /// its argument.
    /// </summary>
    private void WorkerLoop(object obj)
    {
        var thread = (WorkerSlot)obj;
        thread.bvzu(indexUpdater, characterTypes, internTable, options);
        var indexer = thread.bvzu();
        while (true)
        {
            var x = NextDocument();
            // A null item means the supply is exhausted. Cancellation is checked once per
            // iteration, so a worker stops only after finishing its current document.
            if (x == null || (options.GetCancellation() != null && options.GetCancellation().IsCancelled))
            {
                bool isLast;
                lock (finishLock)
                {
                    ++finishedWorkers;
                    isLast = finishedWorkers == workers.Length;
                }
                // Only the worker that finishes last writes the set's biyr and biys values; all
                // the others write DocumentIndexer.atal. Which worker is last depends on the order
                // in which they finish, not on slot order.
                if (isLast)
                    indexer.WriteKeyValues(documents.biyr(), documents.biys());
                else
                    indexer.WriteKeyValues(DocumentIndexer.atal, DocumentIndexer.atal);
                thread.bvzv();
                // Stops are counted separately from finishes, so the completion event is set only
                // after every worker has returned from bvzv.
                lock (stopLock)
                {
                    ++stoppedWorkers;
                    if (stoppedWorkers == workers.Length)
                        completedEvent.Set();
                }
                break;
            }
            else
            {
                try
                {
                    IndexDocument(indexer, x);
                }
                catch (System.Exception e)
                {
                    // Errors from one document are logged and the loop moves on, so a failing
                    // document does not end the worker.
                    LogError(e);
                }
            }
        }
    }
    /// <summary>
    /// Indices cover the biyq list first, each entry wrapped as a FileSourceDocument built from its
    /// path, and then the biyo list. With 3 biyq entries and 2 biyo entries, indices 0 to 2 give
    /// files, 3 and 4 give biyo documents, and 5 onward give null. The index keeps growing after
    /// the supply is exhausted, so every later call also returns null.
    /// </summary>
    private GalnoRas.Search.Common.Document NextDocument()
    {
        int index;
        lock (indexLock)
        {
            index = nextIndex;
            ++nextIndex;
        }
        var allFilesCount = documents.biyq().Count;
        if (index < allFilesCount)
        {
            var path = documents.biyq()[index].aptl();
            return new FileSourceDocument(path);
        }
        else if (index - allFilesCount < documents.biyo().Count)
        {
            return documents.biyo()[index - allFilesCount];
        }
        return null;
    }
    #endregion
    #region internal class
    private sealed partial class WorkerSlot
    {
        private GalnoRas.Search.Events.EventHub eventHub;
        private DocumentIndexer indexer;
        private System.Threading.Thread thread;
        public WorkerSlot(GalnoRas.Search.Events.EventHub events, System.Threading.Thread thread)
        {
            eventHub = events;
            this.thread = thread;
        }
    }
    #endregion
}
