/*
 * Feeds queued paths to the indexer one at a time. Each queue notification or indexing completion
 * calls ProcessNext, which takes a path under the lock only when no indexing is running.
 */
using System;

internal sealed class SynchronizedLoader
{
private readonly NotifyingQueue<string> queue;
private readonly SearchIndexer indexer;
private readonly ErrorLogger logger;
private volatile bool busy;
private readonly object syncRoot = new object();
public SynchronizedLoader(NotifyingQueue<string> queue, SearchIndexer indexer, ErrorLogger logger)
{
this.queue = queue;
this.queue.AddHandler(new Action(OnItemQueued));
this.indexer = indexer;
this.indexer.AddFinished(new Action(OnIndexingFinished));
this.logger = logger;
}
private void ProcessNext()
{
string path;
lock (syncRoot)
{
if (busy)
{
return;
}
path = queue.Take();
// An empty queue leaves busy false, so the next queued item starts work at once.
if (path == null)
{
return;
}
busy = true;
}
byte[] data = FileHelper2.ReadWithRetry(path, logger, true);
indexer.IndexBytesAsync(data);
}
private void OnItemQueued()
{
ProcessNext();
}
private void OnIndexingFinished()
{
lock (syncRoot)
{
busy = false;
}
ProcessNext();
}
}
