/*
 * Drives one attribute-change batch from a source shard to every shard in the held content, and
 * completes the session as shards finish. OpenShards marks each target shard pending, stamps a
 * shared start time and queues one batch job per shard. HandleShardRemoved, OnShardFailed and
 * ApplyAttributes, the last for shards that timed out, then take shards off the pending set. Each
 * successful removal runs the completed handlers, raises the completion event and resolves the
 * session. Within this class, startTimes and the pending set are touched only under syncRoot, and
 * Dispose unhooks the failure handler added in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using GalnoRas.Search.Common;
using GalnoRas.Search.Options;
using GalnoRas.Search.Scaling.Events;

internal sealed class ShardAttributeUpdater : IDisposable
{
    public ShardAttributeUpdater(int sourceShard, NodeEventHub eventHub, ErrorLogger errorLogger, SessionRegistry sessionRegistry, LockedStringSet pendingShards, IndexStorage indexStorage, ContentHolder2 contentHolder, Dictionary<int, int> shardIdAliases, JobQueue jobQueue, AttributeChangeBatch batch, ChangeAttributesOptions options)
    {
        this.sourceShard = sourceShard;
        this.eventHub = eventHub;
        this.errorLogger = errorLogger;
        this.sessionRegistry = sessionRegistry;
        this.pendingShards = pendingShards;
        this.indexStorage = indexStorage;
        this.indexStorage.AddShardFailedHandler(new Action<int>(this.OnShardFailed));
        this.contentHolder = contentHolder;
        this.shardIdAliases = shardIdAliases;
        this.jobQueue = jobQueue;
        this.batch = batch;
        this.options = options;
        // Each updater owns one session, whose id tags every queued job and is resolved in
        // RemovePendingShard.
        this.operation = sessionRegistry.CreateSession();
    }

    public void AddCompletedHandler(Action action)
    {
        // This is a lock-free add: the combine is retried until no other thread has swapped
        // completed in between.
        Action action2 = this.completed;
        Action value2;
        do
        {
            value2 = action2;
            Action action3 = (Action)Delegate.Combine(value2, action);
            action2 = Interlocked.CompareExchange<Action>(ref this.completed, action3, value2);
        }
        while (!object.ReferenceEquals(action2, value2));
    }

    public void RemoveCompletedHandler(Action action)
    {
        Action action2 = this.completed;
        Action value2;
        do
        {
            value2 = action2;
            Action action3 = (Action)Delegate.Remove(value2, action);
            action2 = Interlocked.CompareExchange<Action>(ref this.completed, action3, value2);
        }
        while (!object.ReferenceEquals(action2, value2));
    }

    public void Dispose()
    {
        // A new delegate over the same method and instance compares equal, so this removes the one
        // added in the constructor.
        this.indexStorage.RemoveShardFailedHandler(new Action<int>(this.OnShardFailed));
    }

    public void OpenShards()
    {
        object syncRoot = this.syncRoot;
        bool flag = false;
        string[] array;
        try
        {
            Monitor.Enter(syncRoot, ref flag);
            // Shard ids are turned into invariant-culture strings because the pending set is keyed
            // by text.
            array = new string[this.contentHolder.GetContent().GetCount()];
            for (int i = 0; i < this.contentHolder.GetContent().GetCount(); i++)
            {
                int num = this.contentHolder.GetContent().GetItem(i).GetShardId();
                array[i] = num.ToString(CultureInfo.InvariantCulture);
            }
            this.pendingShards.AddAll(array);
            DateTime now = DateTime.Now;
            for (int j = 0; j < this.contentHolder.GetContent().GetCount(); j++)
            {
                int shardId = this.contentHolder.GetContent().GetItem(j).GetShardId();
                // Add throws if the content holds the same shard id twice; all shards share one
                // start time.
                this.startTimes.Add(shardId, now);
                // shardIdAliases must have entries for the source shard and for every target
                // shard, or the indexer throws KeyNotFoundException.
                AttributeBatchFile item = new AttributeBatchFile(this.shardIdAliases[this.sourceShard], this.sourceShard, this.shardIdAliases[shardId], shardId, this.operation.GetId(), this.batch);
                this.jobQueue.Enqueue(item);
            }
        }
        finally
        {
            if (flag)
            {
                Monitor.Exit(syncRoot);
            }
        }
        // The wait happens after the lock is released, so the handlers that take syncRoot to
        // finish shards can run while the caller blocks.
        if (!this.options.IsAsync)
        {
            this.operation.WaitForResult();
        }
    }

    public void HandleShardRemoved(AttributeUpdate update)
    {
        object syncRoot = this.syncRoot;
        bool flag = false;
        try
        {
            Monitor.Enter(syncRoot, ref flag);
            Guid guid = update.GetSessionId();
            int key = update.GetSender().GetShardId();
            this.startTimes.Remove(key);
            string item = key.ToString(CultureInfo.InvariantCulture);
            if (this.pendingShards.Remove(item))
            {
                // Completion uses the session id carried by the update, not this updater's own
                // operation id.
                this.CompleteSession(guid);
            }
        }
        finally
        {
            if (flag)
            {
                Monitor.Exit(syncRoot);
            }
        }
    }

    public void ApplyAttributes(FileMetadataRecord record)
    {
        object syncRoot = this.syncRoot;
        bool flag = false;
        try
        {
            Monitor.Enter(syncRoot, ref flag);
            DateTime cacheTimeout = DateTime.Now - PendingRequestFlusher.DefaultFlushInterval;
            Dictionary<int, string> dictionary = new Dictionary<int, string>();
            // Tags and indexes are parallel arrays; an index repeated in the record makes Add
            // throw.
            for (int i = 0; i < record.GetTags().Length; i++)
            {
                string value = record.GetTags()[i];
                int key = record.GetIndexes()[i];
                dictionary.Add(key, value);
            }
            // The loop iterates a copy because RemovePendingShard deletes from startTimes inside
            // it.
            foreach (KeyValuePair<int, DateTime> keyValuePair in new List<KeyValuePair<int, DateTime>>(this.startTimes))
            {
                int key = keyValuePair.Key;
                DateTime value = keyValuePair.Value;
                // A shard is dropped only if the record lacks it and it started before now minus
                // the flush interval. With a 30-second interval, an absent shard that started 40
                // seconds ago is logged and removed, and one that started 10 seconds ago is kept.
                if (!dictionary.ContainsKey(key) && value < cacheTimeout)
                {
                    this.LogShardError(key);
                    this.RemovePendingShard(key);
                }
            }
        }
        finally
        {
            if (flag)
            {
                Monitor.Exit(syncRoot);
            }
        }
    }

    private void LogShardError(int shardId)
    {
        this.errorLogger.LogError($"Attributes change error on the shard: {shardId.ToString()}");
    }

    private void LogBrokenConnection(int shardId)
    {
        this.errorLogger.LogError($"Attributes change cannot be performed due to a broken connection to the shard: {shardId.ToString()}");
    }

    private void CompleteSession(Guid sessionId)
    {
        // The field is read once so that a concurrent removal cannot null it between the check and
        // the call.
        Action action = this.completed;
        if (action != null)
        {
            action();
        }
        this.eventHub.RaiseAttributeChangesCompleted();
        // This runs while the caller holds syncRoot.
        this.sessionRegistry.RemoveSession(sessionId).SetResult(null);
    }

    /// <summary>
    /// Hooked into the index storage in the constructor, this logs the broken connection and drops
    /// the shard the same way a timeout does.
    /// </summary>
    private void OnShardFailed(int shardId)
    {
        object syncRoot = this.syncRoot;
        bool flag = false;
        try
        {
            Monitor.Enter(syncRoot, ref flag);
            this.LogBrokenConnection(shardId);
            this.RemovePendingShard(shardId);
        }
        finally
        {
            if (flag)
            {
                Monitor.Exit(syncRoot);
            }
        }
    }

    /// <summary>
    /// Callers must hold syncRoot; completion fires only when the pending set reports that it
    /// removed the id.
    /// </summary>
    private void RemovePendingShard(int shardId)
    {
        this.startTimes.Remove(shardId);
        string value2 = shardId.ToString(CultureInfo.InvariantCulture);
        if (this.pendingShards.Remove(value2))
        {
            this.CompleteSession(this.operation.GetId());
        }
    }

    private readonly int sourceShard;

    private readonly NodeEventHub eventHub;

    private readonly ErrorLogger errorLogger;

    private readonly SessionRegistry sessionRegistry;

    private readonly LockedStringSet pendingShards;

    private readonly IndexStorage indexStorage;

    private readonly ContentHolder2 contentHolder;

    private readonly Dictionary<int, int> shardIdAliases;

    private readonly JobQueue jobQueue;

    private readonly AttributeChangeBatch batch;

    private readonly ChangeAttributesOptions options;

    private readonly OperationHandle operation;

    private Action completed;

    /// <summary>
    /// Start time per target shard, used by ApplyAttributes to find shards that have waited too
    /// long.
    /// </summary>
    private readonly Dictionary<int, DateTime> startTimes = new Dictionary<int, DateTime>();

    private readonly object syncRoot = new object();
}
