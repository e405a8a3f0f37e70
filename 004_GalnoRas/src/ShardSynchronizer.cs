/*
 * Runs synchronization requests from one shard to every node listed by the nodes manager.
 * StartSynchronization marks each listed shard as pending under a lock, stamps its start time,
 * queues one request per shard, and optionally blocks on the session. A shard leaves the pending
 * set when its reply arrives (OnShardEvent), when it times out (RemoveStaleShards), or when the
 * storage service reports it (OnNodeConnectionRestored). Every successful removal runs
 * CompleteSynchronization, which fires the callbacks, raises the hub event and resolves the
 * session. The constructor subscribes to the storage service, and Dispose unsubscribes.
 */
using GalnoRas.Search.Options;
using GalnoRas.Search.Scaling.Events;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

internal sealed class ShardSynchronizer : IDisposable {
    private readonly int _shardIndex;
    private readonly NodeEventHub _eventHub;
    private readonly ErrorLogger _log;
    private readonly SessionRegistry _sessionRegistry;
    /// <summary>
    /// Holds pending shard indexes as invariant-culture strings, so every add and remove must
    /// format them the same way.
    /// </summary>
    private readonly LockedStringSet _pendingShards;
    private readonly FileIndexCache _fileIndexCache;
    private readonly IndexStorage _synchronizationService;
    private readonly ContentHolder2 _nodesManager;
    /// <summary>
    /// Looked up by shard index for this shard and for every listed shard. A missing key throws
    /// KeyNotFoundException in StartSynchronization.
    /// </summary>
    private readonly Dictionary<int, int> _nodeIndexDictionary;
    private readonly JobQueue _jobQueue;
    private readonly SynchronizeOptions _options;
    private readonly OperationHandle _operation;
    /// <summary>
    /// Changed only through compare-exchange loops, so callbacks can be added or removed without
    /// taking the synchronization lock.
    /// </summary>
    private Action _completedCallbacks;
    /// <summary>
    /// Records when each shard's request was queued, and is read and changed only under
    /// _synchronizationLockObject.
    /// </summary>
    private readonly Dictionary<int, DateTime> _synchronizationTimeDictionary = new Dictionary<int, DateTime>();
    private readonly object _synchronizationLockObject = new object();

    public ShardSynchronizer(int shardIndex, NodeEventHub eventHub, ErrorLogger log, SessionRegistry sessionRegistry, LockedStringSet pendingShards, FileIndexCache fileIndexCache, IndexStorage synchronizationService, ContentHolder2 nodesManager, Dictionary<int, int> nodeIndexDictionary, JobQueue jobQueue, SynchronizeOptions options) {
        _shardIndex = shardIndex;
        _eventHub = eventHub;
        _log = log;
        _sessionRegistry = sessionRegistry;
        _pendingShards = pendingShards;
        _fileIndexCache = fileIndexCache;
        _synchronizationService = synchronizationService;
        // This subscription is undone in Dispose.
        _synchronizationService.slt(OnNodeConnectionRestored);
        _nodesManager = nodesManager;
        _nodeIndexDictionary = nodeIndexDictionary;
        _jobQueue = jobQueue;
        _options = options;
        _operation = sessionRegistry.CreateSession();
    }

    public void AddCallback(Action callback) {
        Action current = _completedCallbacks;
        Action previous;
        do {
            previous = current;
            // Combines with a snapshot and publishes only if no other thread replaced the field in
            // the meantime. Otherwise the loop retries with the newer value.
            Action combined = (Action)Delegate.Combine(previous, callback);
            current = Interlocked.CompareExchange(ref _completedCallbacks, combined, previous);
        } while (!ReferenceEquals(current, previous));
    }

    public void RemoveCallback(Action callback) {
        Action current = _completedCallbacks;
        Action previous;
        do {
            previous = current;
            // Delegate.Remove drops the last matching occurrence, and removing a callback that is
            // not present leaves the list unchanged.
            Action reduced = (Action)Delegate.Remove(previous, callback);
            current = Interlocked.CompareExchange(ref _completedCallbacks, reduced, previous);
        } while (!ReferenceEquals(current, previous));
    }

    public void Dispose()
    {
        _synchronizationService.slu(OnNodeConnectionRestored);
    }

    public void StartSynchronization()
    {
        lock (_synchronizationLockObject)
        {
            // Every shard is added to the pending set before any request is queued.
            string[] shardIds = new string[_nodesManager.GetContent().avxa()];
            for (int i = 0; i < _nodesManager.GetContent().avxa(); i++)
            {
                int shardIndex = _nodesManager.GetContent().avxb(i).cbqc();
                shardIds[i] = shardIndex.ToString(CultureInfo.InvariantCulture);
            }
            _pendingShards.AddAll(shardIds);
            DateTime now = DateTime.Now;
            for (int i = 0; i < _nodesManager.GetContent().avxa(); i++)
            {
                int shardIndex = _nodesManager.GetContent().avxb(i).cbqc();
                // Dictionary.Add throws if a shard still has a start time from a round that has
                // not finished for it.
                _synchronizationTimeDictionary.Add(shardIndex, now);
                string[] keys = _fileIndexCache.GetKeys(shardIndex);
                // Each request carries this shard's node and index, the target's node and index,
                // the session id, and the target's cached file keys.
                ArchiveMetadata request = new ArchiveMetadata(_nodeIndexDictionary[_shardIndex], _shardIndex, _nodeIndexDictionary[shardIndex], shardIndex, _operation.GetId(), keys);
                _jobQueue.bqfh(request);
            }
        }
        // The wait happens outside the lock, so the event handlers can take the lock and resolve
        // the session.
        if (!_options.IsAsync)
        {
            _operation.WaitForResult();
        }
    }

    public void OnShardEvent(IdentifiedRecord record)
    {
        lock (_synchronizationLockObject)
        {
            Guid operationId = record.GetId();
            int shardIndex = record.__n805860f32ba0bbbba2e99c4e().btbi();
            // The start time is dropped whether or not the shard was still pending, so a duplicate
            // reply changes nothing further.
            _synchronizationTimeDictionary.Remove(shardIndex);
            string shardId = shardIndex.ToString(CultureInfo.InvariantCulture);
            if (_pendingShards.Remove(shardId))
            {
                // Completion uses the operation id from the record, not this instance's session
                // id.
                CompleteSynchronization(operationId);
            }
        }
    }

    public void RemoveStaleShards(FileMetadataRecord record) {
        lock (_synchronizationLockObject)
        {
            // If the interval were 30 seconds, a shard queued 40 seconds ago and missing from the
            // record would be stale, while one queued 10 seconds ago would be kept.
            DateTime threshold = DateTime.Now - PendingRequestFlusher.DefaultFlushInterval;
            Dictionary<int, string> activeShards = new Dictionary<int, string>();
            for (int i = 0; i < record.GetTags().Length; i++)
            {
                string tag = record.GetTags()[i];
                int index = record.GetIndexes()[i];
                // Tags and indexes are read as parallel arrays. A repeated index throws
                // ArgumentException here, and an index array shorter than the tags throws
                // IndexOutOfRangeException.
                activeShards.Add(index, tag);
            }
            // Stale shards are collected first and completed after the loop, because CompleteShard
            // removes entries from the dictionary being enumerated.
            List<int> staleShards = new List<int>();
            foreach (KeyValuePair<int, DateTime> entry in _synchronizationTimeDictionary)
            {
                int shardIndex = entry.Key;
                DateTime startTime = entry.Value;
                if (!activeShards.ContainsKey(shardIndex) && startTime < threshold) {
                    LogSynchronizationError(shardIndex);
                    staleShards.Add(shardIndex);
                }
            }
            for (int i = 0; i < staleShards.Count; i++)
            {
                int shardIndex = staleShards[i];
                CompleteShard(shardIndex);
            }
        }
    }

    private void LogSynchronizationError(int shardIndex)
    {
        _log.aerj("Synchronization error on the shard: " + shardIndex.ToString());
    }

    private void LogBrokenConnection(int shardIndex)
    {
        _log.aerj("Synchronization cannot be performed due to a broken connection to the shard: " + shardIndex.ToString());
    }

    private void CompleteSynchronization(Guid operationId) {
        Action action = _completedCallbacks;
        if (action != null) {
            action();
        }
        _eventHub.RaiseSynchronizationCompleted();
        _sessionRegistry.RemoveSession(operationId).SetResult(null);
    }

    private void OnNodeConnectionRestored(int shardIndex)
    {
        lock (_synchronizationLockObject)
        {
            // The shard is logged as having a broken connection and then completed, so the round
            // no longer waits for it.
            LogBrokenConnection(shardIndex);
            CompleteShard(shardIndex);
        }
    }

    /// <summary>
    /// Shared by the timeout and connection paths. Unlike OnShardEvent, it completes with this
    /// instance's own session id.
    /// </summary>
    private void CompleteShard(int shardIndex)
    {
        _synchronizationTimeDictionary.Remove(shardIndex);
        string shardId = shardIndex.ToString(CultureInfo.InvariantCulture);
        if (_pendingShards.Remove(shardId))
        {
            CompleteSynchronization(_operation.GetId());
        }
    }
}
