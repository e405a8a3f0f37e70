/*
 * Sends documents to other nodes as SearchDocument jobs and tracks each one until it completes or
 * must be sent again. RunAsync starts a background thread, and every change that may allow more
 * sending sets an AutoResetEvent. DispatchPending picks a random compatible node. It draws first
 * from documentSource and then from pendingDocuments, recording each send in dispatchedDocuments
 * and the registry. CompleteDocument, EvictExpired and node deselection move entries out of
 * dispatchedDocuments, either finishing them or returning them to pendingDocuments. Every method
 * here that changes the queues or the registry does so while holding syncRoot.
 */
using System;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics.Contracts;
using GalnoRas.Search.Common;
using GalnoRas.Search.Options;
using GalnoRas.Search.Scaling.Events;

internal sealed partial class IndexWorker : System.IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int nodeIndex;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Random random;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly NodeEventHub eventHub;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ErrorLogger logger;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly SelectionTracker selectionTracker;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly TargetHolder2 targetHolder;

    /// <summary>
    /// Looked up by node index to fill in the ids of both this node and the target node in each
    /// SearchDocument.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Dictionary<int, int> nodeIds;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly JobQueue jobQueue;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IndexingOptions indexingOptions;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ExtractorRegistry registry;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ace documentSource;

    /// <summary>
    /// Documents sent to a node that have not yet been completed or requeued.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly DocumentQueue dispatchedDocuments;

    /// <summary>
    /// Documents taken back from a node. They are sent again only once documentSource yields
    /// nothing.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly DocumentQueue pendingDocuments;

    /// <summary>
    /// Set after each change that may let dispatching proceed. Signal() tolerates it having been
    /// disposed.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly AutoResetEvent signal = new AutoResetEvent(false);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool running = true;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly object syncRoot = new object();

    /// <summary>
    /// Handlers invoked by CompleteDocument. They change only through the compare-and-swap add and
    /// remove methods.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private System.Action<SearchIndexRecord> processed;

    public IndexWorker(string workingFolder, int nodeIndex, TempFileAllocator tempFiles, Random random, NodeEventHub eventHub, ErrorLogger logger, SelectionTracker selectionTracker, TargetHolder2 targetHolder, Dictionary<int, int> nodeIds, JobQueue jobQueue, IndexingOptions indexingOptions, Document[] documents, string[] paths)
    {
        this.nodeIndex = nodeIndex;
        this.random = random;
        this.eventHub = eventHub;
        this.logger = logger;
        this.selectionTracker = selectionTracker;
        // Subscribed here and unsubscribed in Dispose. A selected node only raises the signal,
        // while a deselected node has its documents requeued.
        this.selectionTracker.AddSelectedHandler(this.OnNodeSelected);
        this.selectionTracker.AddDeselectedHandler(this.OnNodeDeselected);
        this.targetHolder = targetHolder;
        this.nodeIds = nodeIds;
        this.jobQueue = jobQueue;
        this.indexingOptions = indexingOptions;
        this.documentSource = new ace(documents, paths);
        this.dispatchedDocuments = new DocumentQueue(workingFolder, tempFiles, logger);
        this.pendingDocuments = new DocumentQueue(workingFolder, tempFiles, logger);
        this.registry = new ExtractorRegistry(targetHolder);
    }

    public void AddProcessedHandler(System.Action<SearchIndexRecord> handler)
    {
        System.Action<SearchIndexRecord> expected;
        System.Action<SearchIndexRecord> current;
        current = this.processed;
        // Compare-and-swap loop: if another thread replaced processed between the read and the
        // exchange, the loop retries with the newer delegate, so no concurrent add is lost.
        do
        {
            expected = current;
            current = System.Threading.Interlocked.CompareExchange(ref this.processed, (System.Action<SearchIndexRecord>)System.Delegate.Combine(expected, handler),
              expected
            );
        } while ((object)current != (object)expected);
    }

    public void RemoveProcessedHandler(System.Action<SearchIndexRecord> handler)
    {
        System.Action<SearchIndexRecord> expected;
        System.Action<SearchIndexRecord> current;
        current = this.processed;
        do
        {
            expected = current;
            // Same retry loop as AddProcessedHandler, removing the handler instead of combining
            // it.
            current = System.Threading.Interlocked.CompareExchange(ref this.processed, (System.Action<SearchIndexRecord>)System.Delegate.Remove(expected, handler),
              expected
            );
        } while ((object)current != (object)expected);
    }

    public void Dispose()
    {
        this.selectionTracker.RemoveSelectedHandler(this.OnNodeSelected);
        this.selectionTracker.RemoveDeselectedHandler(OnNodeDeselected);
        this.signal.Dispose();
    }

    public void RunAsync(System.Guid requestId)
    {
        // The thread runs aqbd with requestId as its start argument. IsBackground keeps the thread
        // from holding the process open.
        new System.Threading.Thread(aqbd) { IsBackground = true }.Start(requestId);
        this.Signal();
    }

    public void Stop()
    {
        // Setting the event after clearing running wakes any thread waiting on signal.
        this.running = false;
        this.signal.Set();
    }

    public void CompleteDocument(SearchIndexRecord record)
    {
        lock (this.syncRoot)
        {
            string key = record.GetExtractedData().cntx().DocumentKey;
            // A record whose key is not in dispatchedDocuments, such as a duplicate completion or
            // a document already requeued, is ignored.
            if (this.dispatchedDocuments.Contains(key))
            {
                this.pendingDocuments.TryRemove(key);
                this.dispatchedDocuments.TryRemove(key);
                this.registry.Unregister(key);
                this.eventHub.RaiseDataExtracted(record.__n805860f32ba0bbbba2e99c4e().btbi(), key);
                this.Signal();
                // Handlers run while syncRoot is still held.
                processed?.Invoke(record);
            }
        }
    }

    public void EvictExpired(FileMetadataRecord record)
    {
        lock (this.syncRoot)
        {
            System.Collections.Generic.Dictionary<string, bool> knownKeys =
              new System.Collections.Generic.Dictionary<string, bool>()
              ;

            // Keys listed in the record count as still alive. A duplicate key in the record makes
            // Dictionary.Add throw.
            for (int i = 0; i < record.GetKeys().Length; i++)
            {
                knownKeys.Add(record.GetKeys()[i], false);
            }

            var entries =  this.dispatchedDocuments.ToArray();
            // An entry is requeued only if it is absent from the record and its akuo() time is
            // earlier than one DefaultFlushInterval before now.
            var cutoff = System.DateTime.Now - PendingRequestFlusher.DefaultFlushInterval;

            for (int i = 0; i < entries.Length; i++)
            {
                var entry = entries[i];
                if (!knownKeys.ContainsKey(entry.akun()) && entry.akuo() < cutoff)
                {
                    Requeue(entry.akun());
                }
            }

            this.Signal();
        }
    }

    private void DispatchPending(System.Guid requestId)
    {
        while (true)
        {
            int targetNode;

            // Each pass sends at most one document under the lock, then releases it, so
            // completions and deselections can interleave between sends.
            lock (this.syncRoot)
            {
                targetNode = this.SelectTargetNode();
                if (targetNode < 0)
                {
                    // No compatible node is available, so nothing more is sent in this call.
                    break;
                }

                // Fresh documents from documentSource take priority over requeued ones in
                // pendingDocuments.
                var item = this.documentSource.uvb();
                if (item != null)
                {
                    var document = LoadDocument(item.bduw());
                    if (document == null)
                    {
                        // A document that fails to load is skipped, and the loop moves on to the
                        // next item with a freshly chosen node.
                        continue;
                    }

                    DocumentReference reference = new DocumentReference(document, item.bdux());
                    Dispatch(reference, targetNode, requestId);
                    continue;
                }

                DocumentReference next = pendingDocuments.Dequeue();
                if (next == null)
                {
                    // Both sources are empty.
                    break;
                }

                Dispatch(next, targetNode, requestId);
            }
        }
    }

    private void Dispatch(DocumentReference reference, int targetNode, System.Guid requestId)
    {
        // Recorded before the job is queued, so that completion, deselection and eviction can find
        // the document by key.
        dispatchedDocuments.Enqueue(reference);
        registry.Register(reference.bduw().DocumentKey, targetNode);
        var job = new SearchDocument(
              this.nodeIds[this.nodeIndex], this.nodeIndex,
              this.nodeIds[targetNode], targetNode, requestId, reference.bduw(), reference.bdux(), indexingOptions
          );
        this.jobQueue.bqfh(job);
    }

    private Document LoadDocument(Document document)
    {
        Document result = default(Document);
        try
        {
            // Returns null when loading fails, logging the error. ReleaseIfLazy always runs on the
            // input document, and its errors are logged but not rethrown.
            Document loaded = DocumentHandles.EnsureLoaded(document);
            result = loaded;
        }
        catch (Exception loadError)
        {
            this.logger.aerj("Lazy document loading error", loadError);
            Document none = null;
            result = none;
        }
        finally
        {
            try
            {
                DocumentHandles.ReleaseIfLazy(document);
            }
            catch (Exception closeError)
            {
                this.logger.aerj("Lazy document closing error", closeError);
            }
        }
        return result;
    }

    private int SelectTargetNode()
    {
        var unselected = this.selectionTracker.GetUnselectedItems();
        // Candidates come from the unselected items through the registry. One is picked uniformly
        // at random and mapped through targetHolder to the node index used for dispatch. The
        // result is -1 when there is no candidate.
        int[] candidates = this.registry.FindCompatibleIndices(unselected, 3);
        if (candidates.Length == 0)
        {
            return -1;
        }

        int choice = this.random.Next(0, candidates.Length);
        int candidate = candidates[choice];

        return this.targetHolder.GetTarget().aodi(candidate).cbqc();
    }

    private void Signal()
    {
        // An ObjectDisposedException from a disposed event is swallowed, so calls arriving after
        // Dispose do not throw.
        try
        {
            this.signal.Set();
        }
        catch (System.ObjectDisposedException)
        {
        }
    }

    private void OnNodeSelected(int node)
    {
        this.Signal();
    }

    private void OnNodeDeselected(int node)
    {
        lock (this.syncRoot)
        {
            // Every document registered to the deselected node goes back to pendingDocuments so it
            // can be sent elsewhere.
            var keys = this.registry.GetNamesForIndex(node);
            for (int i = 0; i < keys.Length; i++)
            {
                var key = keys[i];
                Requeue(key);
            }

            this.Signal();
        }
    }

    private void Requeue(string key)
    {
        // Drops the node assignment, then moves the reference from dispatchedDocuments to
        // pendingDocuments.
        this.registry.Unregister(key);
        var reference = this.dispatchedDocuments.TakeByKey(key);
        this.pendingDocuments.Enqueue(reference);
    }
}
