using System;
using System.IO;
using GalnoRas.Search.Scaling;

/// <summary>
/// Search node that buffers incoming documents to files, queues them for the loader and indexer,
/// and tracks the keys of documents in flight.
/// </summary>
internal sealed class ScalingSearchNode : NodeContext
{
    internal ScalingSearchNode(int nodeIndex, string directory, SearchNetworkNode node) : base(nodeIndex, directory, node)
    {
        this.queue = new NotifyingQueue<string>();
        this.indexer = new SearchIndexer(this.GetCustomExtractors(), this.GetSettingsStore(), this.GetLogger());
        this.indexer.AddFinished(new Action<IndexEntry>(this.OnDocumentIndexed));
        this.loader = new SynchronizedLoader(this.queue, this.indexer, this.GetLogger());
        this.pendingKeys = new ThreadSafeSet();
    }

    internal override void Initialize()
    {
        // Detaches the handler attached in the constructor. After this, this indexer no longer
        // calls OnDocumentIndexed.
        this.indexer.RemoveFinished(new Action<IndexEntry>(this.OnDocumentIndexed));
    }

    internal override void Shutdown()
    {
    }

    internal void ProcessDocument(SearchDocument document)
    {
        // TryAdd fails for a key that is already pending, so a document resent before it is
        // indexed is ignored.
        bool flag = !this.pendingKeys.TryAdd(document.GetInfo().DocumentKey);
        if (!flag)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                document.WriteContent(memoryStream);
                // The returned string, not the content, is what gets queued.
                string value = FileHelper2.WriteWithRetry(memoryStream.ToArray(), this.GetDirectory(), this.GetQueue(), this.GetLogger());
                this.queue.Enqueue(value);
            }
        }
    }

    internal ThreadSafeSet GetCache()
    {
        return this.pendingKeys;
    }

    private void OnDocumentIndexed(IndexEntry entry)
    {
        // Pairs the id-map entry for this node with the one for the entry's node number.
        SearchIndexRecord item = new SearchIndexRecord(this.GetIdMap()[this.GetNodeIndex()], this.GetNodeIndex(), this.GetIdMap()[entry.GetNumber()], entry.GetNumber(), entry.GetDocumentId(), entry.GetData(), entry.GetKeywords(), entry.GetOptions());
        this.GetDiagnostics().Add(item);
        // Frees the key, so the same document can be processed again.
        this.pendingKeys.Remove(entry.GetPath());
    }

    private readonly NotifyingQueue<string> queue;

    private readonly SearchIndexer indexer;

    private readonly SynchronizedLoader loader;

    private readonly ThreadSafeSet pendingKeys;
}
