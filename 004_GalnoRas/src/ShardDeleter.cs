/*
 * Deletes a batch of indexed documents across shards as one session and tracks which of them are
 * still pending. The constructor rejects duplicate paths, subscribes OnShardDisconnected through
 * indexStorage.slt and opens a session, and Dispose unsubscribes. DeleteDocuments groups the paths
 * by their fileIndexCache id, drops those on shards that are already disconnected, and queues one
 * request per remaining id. Later, ProcessDeletion and OnShardDisconnected take paths out of the
 * pending set and call Complete. All three share syncRoot and pathsByShard.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using GalnoRas.Search.Options;
using GalnoRas.Search.Scaling.Events;

sealed class ShardDeleter : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly int shardIndex;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly NodeEventHub nodeEventHub;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly ErrorLogger log;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly SessionRegistry sessionRegistry;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly LockedStringSet pendingDocuments;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly FileIndexCache fileIndexCache;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly IndexStorage indexStorage;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly Dictionary<int, int> shardNodeIds;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly JobQueue jobQueue;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly string[] sourcePaths;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly DeleteOptions deleteOptions;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly OperationHandle operationHandle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Action completed;
    /// <summary>
    /// Maps each id from fileIndexCache to the paths filed under it. DeleteDocuments adds the
    /// entries, and they are read again when a shard disconnects.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly Dictionary<int, ErrorList> pathsByShard = new Dictionary<int, ErrorList>();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly object syncRoot = new object();

    public ShardDeleter(int shardIndex, NodeEventHub nodeEventHub, ErrorLogger log, SessionRegistry sessionRegistry, LockedStringSet pendingDocuments, FileIndexCache fileIndexCache, IndexStorage indexStorage, Dictionary<int, int> shardNodeIds, JobQueue jobQueue, string[] sourcePaths, DeleteOptions deleteOptions)
    {
        CheckUniqueKeys(sourcePaths);
        this.shardIndex = shardIndex;
        this.nodeEventHub = nodeEventHub;
        this.log = log;
        this.sessionRegistry = sessionRegistry;
        this.pendingDocuments = pendingDocuments;
        this.fileIndexCache = fileIndexCache;
        this.indexStorage = indexStorage;
        this.indexStorage.slt(OnShardDisconnected);
        this.shardNodeIds = shardNodeIds;
        this.jobQueue = jobQueue;
        this.sourcePaths = sourcePaths;
        this.deleteOptions = deleteOptions;
        operationHandle = sessionRegistry.CreateSession();
    }

    /// <summary>
    /// Lock-free add: the combined delegate is stored only if completed still holds the value that
    /// was read. If another thread changed it, CompareExchange returns the new value and the loop
    /// retries with that value.
    /// </summary>
    public void AddCompleted(Action action)
    {
        Action willChange;
        Action comparand;
        willChange = completed;
        do
        {
            comparand = willChange;
            Action value = (Action)Delegate.Combine(comparand, action);
            willChange = System.Threading.Interlocked.CompareExchange(ref completed, value, comparand);
        } while ((object)willChange != comparand);
    }

    public void RemoveCompleted(Action action)
    {
        Action willChange;
        Action comparand;
        willChange = completed;
        do
        {
            comparand = willChange;
            // Uses the same retry loop as AddCompleted. Removing a handler that is not present
            // leaves the delegate unchanged.
            Action value = (Action)Delegate.Remove(comparand, action);
            willChange = System.Threading.Interlocked.CompareExchange(ref completed, value, comparand);
        } while ((object)willChange != comparand);
    }

    public void Dispose()
    {
        indexStorage.slu(OnShardDisconnected);
    }

    public void DeleteDocuments()
    {
        lock (syncRoot)
        {
            // sourceIDs runs parallel to sourcePaths, so index i in each array refers to the same
            // document.
            int[] sourceIDs = new int[sourcePaths.Length];
            for (int i = 0; i < sourcePaths.Length; i++)
            {
                string sourcePath = sourcePaths[i];
                int sourceID = fileIndexCache.GetId(sourcePath);
                ErrorList paths;
                if (pathsByShard.ContainsKey(sourceID))
                {
                    paths = pathsByShard[sourceID];
                }
                else
                {
                    paths = new ErrorList();
                    pathsByShard.Add(sourceID, paths);
                }
                paths.Add(sourcePath);
                sourceIDs[i] = sourceID;
            }

            // Every path is marked pending first. Paths on shards that slr() reports as
            // disconnected are then taken back out and logged.
            pendingDocuments.AddAll(sourcePaths);
            Dictionary<int, bool> disconnectedShards = indexStorage.slr();
            foreach (int disconnectedShard in disconnectedShards.Keys)
            {
                if (pathsByShard.ContainsKey(disconnectedShard))
                {
                    foreach (string sourcePath in pathsByShard[disconnectedShard])
                    {
                        pendingDocuments.Remove(sourcePath);
                        LogBrokenConnection(sourcePath);
                    }
                }
            }

            // If every path sat on a disconnected shard, nothing is pending, no request is
            // sent and the session completes at once.
            if (pendingDocuments.Count() > 0)
            {
                SendDeletionRequests(sourceIDs, disconnectedShards);
            }
            else
            {
                Complete(operationHandle.GetId());
            }
        }

        // The wait happens after the lock is released, so ProcessDeletion and OnShardDisconnected
        // can take the lock on other threads in the meantime.
        if (!deleteOptions.IsAsync)
        {
            operationHandle.WaitForResult();
        }
    }

    public void ProcessDeletion(ShapeMetadataRecord record)
    {
        lock (syncRoot)
        {
            // The id read from the record decides which fileIndexCache entries are removed for the
            // record's bndm() paths.
            int sourceID = record.__n805860f32ba0bbbba2e99c4e().btbi();
            fileIndexCache.RemoveKeys(record.bndm(), sourceID);
            for (int i = 0; i < record.bndm().Length; i++)
            {
                string sourcePath = record.bndm()[i];
                nodeEventHub.RaiseDocumentDeleted(sourceID, sourcePath);
                // The deleted event is raised for every path in the record. Complete runs only for
                // paths that were still pending, with the record's bndl() as the operation id.
                if (pendingDocuments.Remove(sourcePath))
                {
                    Complete(record.bndl());
                }
            }
        }
    }

    private void Complete(Guid operationId)
    {
        // Copying the delegate to a local stops a concurrent RemoveCompleted from nulling it
        // between the check and the call.
        Action action = completed;
        if (action != null)
        {
            action();
        }
        nodeEventHub.RaiseDeletionCompleted();
        sessionRegistry.RemoveSession(operationId).SetResult(null);
    }

    private static void CheckUniqueKeys(string[] sourcePaths)
    {
        // The default string comparer is used, so paths that differ only in case count as
        // distinct. The list [a, b, a] throws at the second a.
        Dictionary<string, bool> keys = new Dictionary<string, bool>();
        for (int i = 0; i < sourcePaths.Length; i++)
        {
            string sourcePath = sourcePaths[i];
            if (keys.ContainsKey(sourcePath))
            {
                throw new InvalidOperationException("The document with the given key is already in the list: " + sourcePath);
            }

            keys.Add(sourcePath, false);
        }
    }

    private void LogBrokenConnection(string sourcePath)
    {
        log.aerj("Due to a broken connection with the shard, document cannot be deleted: " + sourcePath);
    }

    private void SendDeletionRequests(int[] sourceIDs, Dictionary<int, bool> disconnectedShards)
    {
        for (int i = 0; i < sourceIDs.Length; i++)
        {
            int sourceID = sourceIDs[i];
            // A -1 marks an entry already sent together with an earlier one. For ids [2, 5, 2],
            // the first pass gathers paths 0 and 2 and sets both to -1, the second pass sends path
            // 1, and the third is skipped.
            if (sourceID >= 0 && !disconnectedShards.ContainsKey(sourceID))
            {
                ErrorList paths = new ErrorList();
                for (int j = i; j < sourceIDs.Length; j++)
                {
                    if (sourceIDs[j] == sourceID)
                    {
                        sourceIDs[j] = -1;
                        string sourcePath = sourcePaths[j];
                        paths.Add(sourcePath);
                    }
                }

                // shardNodeIds must hold entries for shardIndex and for every id that is sent, or
                // the indexer throws KeyNotFoundException.
                GuidTagRecord request = new GuidTagRecord(
                    shardNodeIds[shardIndex], shardIndex, shardNodeIds[sourceID], sourceID, operationHandle.GetId(), paths.ToArray());
                jobQueue.bqfh(request);
            }
        }
    }

    private void OnShardDisconnected(int sourceID)
    {
        lock (syncRoot)
        {
            // Every path on the lost shard is logged, but Complete runs only for the paths this
            // call actually removed from the pending set.
            if (pathsByShard.ContainsKey(sourceID))
            {
                foreach (string sourcePath in pathsByShard[sourceID])
                {
                    bool res = pendingDocuments.Remove(sourcePath);
                    LogBrokenConnection(sourcePath);
                    if (res)
                    {
                        Complete(operationHandle.GetId());
                    }
                }
            }
        }
    }
}
