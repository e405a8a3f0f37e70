/*
 * Sends extracted documents to index shards and tracks each one until a shard confirms it. New
 * documents enter the extracted queue. DispatchPending gives each one the shard cached for its key
 * in fileIndexCache, or a random pick among the shards the router offers, then records it in the
 * sent queue and the router and posts a job to the shared job queue. Documents whose cached shard
 * is unavailable wait in the retry queue. Sent documents return there when their shard is lost or
 * they stay unconfirmed too long. Queue changes are made under syncRoot.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GalnoRas.Search.Common;
using GalnoRas.Search.Options;
using GalnoRas.Search.Scaling.Events;

internal sealed partial class IndexingWorker
	: IDisposable
{
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly int shardIndex;

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly Random random;

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly NodeEventHub eventHub;

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly FileIndexCache fileIndexCache;

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly LockedStringSet pendingKeys;

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly IndexStorage indexStorage;

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly ContentHolder2 contentHolder;

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly Dictionary<int, int> shardMap;

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly JobQueue jobQueue;

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly IndexingOptions options;

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly int totalDocuments;

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private int indexedCount;

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly ShardRouter shardRouter;

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly ExtractedDataQueue extractedQueue;

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly ExtractedDataQueue sentQueue;

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly ExtractedDataQueue retryQueue;

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private Action idleCallback;

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly AutoResetEvent signal = new AutoResetEvent(false);

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool isActive = true;

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly object syncRoot = new object();

	public IndexingWorker(
		string path,
		int shardIndex,
		TempFileAllocator allocator,
		Random random,
		NodeEventHub eventHub,
		ErrorLogger logger,
		FileIndexCache fileIndexCache,
		LockedStringSet pendingKeys,
		IndexStorage indexStorage,
		ContentHolder2 contentHolder,
		Dictionary<int, int> shardMap,
		JobQueue jobQueue,
		IndexingOptions options,
		int totalDocuments
	)
	{
		this.shardIndex = shardIndex;
		this.random = random;
		this.eventHub = eventHub;
		this.fileIndexCache = fileIndexCache;
		this.pendingKeys = pendingKeys;
		this.indexStorage = indexStorage;
		this.indexStorage.AddShardAvailableHandler(new Action<int>(this.OnShardAvailable));
		this.indexStorage.AddShardLostHandler(new Action<int>(this.OnShardLost));
		this.contentHolder = contentHolder;
		this.shardMap = shardMap;
		this.jobQueue = jobQueue;
		this.options = options;
		this.totalDocuments = totalDocuments;
		this.shardRouter = fileIndexCache.CreateSnapshot();
		this.extractedQueue = new ExtractedDataQueue(path, allocator, logger);
		this.sentQueue = new ExtractedDataQueue(path, allocator, logger);
		this.retryQueue = new ExtractedDataQueue(path, allocator, logger);
	}

	public void AddIdleCallback(Action a)
	{
		// Lock-free add: combine with the current delegate and retry the compare-exchange until no
		// other thread changed the field in between, so concurrent adds are not lost.
		Action action = this.idleCallback;
		Action action2;
		do
		{
			action2 = action;
			Action value = (Action)Delegate.Combine(action2, a);
			action = Interlocked.CompareExchange(ref this.idleCallback, value, action2);
		}
		while (action != action2);
	}

	public void RemoveIdleCallback(Action a)
	{
		// Same compare-exchange loop as AddIdleCallback, using Delegate.Remove. Removing a
		// callback that was never added leaves the field unchanged.
		Action action = this.idleCallback;
		Action action2;
		do
		{
			action2 = action;
			Action value = (Action)Delegate.Remove(action2, a);
			action = Interlocked.CompareExchange(ref this.idleCallback, value, action2);
		}
		while (action != action2);
	}

	public void Dispose()
	{
		this.signal.Dispose();
		this.indexStorage.RemoveShardAvailableHandler(new Action<int>(this.OnShardAvailable));
		this.indexStorage.RemoveShardLostHandler(new Action<int>(this.OnShardLost));
	}

	public void StartWorker(Guid a)
	{
		Thread thread = new Thread(new ParameterizedThreadStart(this.RunWorker));
		thread.IsBackground = true;
		thread.Start(a);
	}

	public void EnqueueExtracted(ExtractedData[] a)
	{
		lock (this.syncRoot)
		{
			for (int num = 0; num < a.Length; num++)
			{
				ExtractedData data = a[num];
				this.extractedQueue.Add(data);
			}
		}
	}

	public void EnqueueItem(SearchIndexRecord a)
	{
		lock (this.syncRoot)
		{
			this.extractedQueue.Add(a.GetExtractedData());
		}
	}

	public void IndexBatch(ArchiveHeader a)
	{
		lock (this.syncRoot)
		{
			// A batch confirmation records the keys against the sending shard, removes each key
			// from the retry queue, the sent queue and the router, and raises an indexed event for
			// each key.
			int requestId = a.GetSender().GetRequestId();
			int shard = a.GetSender().GetShardIndex();
			this.fileIndexCache.AddKeys(a.GetPrimaryNames(), shard);
			bool completed = false;
			for (int c = 0; c < a.GetPrimaryNames().Length; c++)
			{
				string b = a.GetPrimaryNames()[c];
				this.retryQueue.RemoveByKey(b);
				this.sentQueue.RemoveByKey(b);
				this.shardRouter.RemoveKey(b);
				this.eventHub.RaiseDocumentIndexed(shard, b);
				// completed is set if Remove reports true for any key in the batch, so the idle
				// callbacks fire at most once per batch.
				completed |= this.pendingKeys.Remove(b);
			}

			this.indexedCount += a.GetPrimaryNames().Length;
			this.eventHub.RaiseIndexingProgressChanged(requestId, shard, this.indexedCount, this.totalDocuments);
			if (completed)
			{
				// The worker is marked inactive and the event is set before the callbacks run, all
				// still inside the lock.
				this.isActive = false;
				this.Signal();
				// Read into a local so a concurrent remove between the null check and the call
				// cannot leave a null to invoke.
				Action action = this.idleCallback;
				if (action != null)
				{
					action();
				}
			}
		}
	}

	public void PurgeStaleDocuments(FileMetadataRecord a)
	{
		lock (this.syncRoot)
		{
			// Keys named in the record's labels are kept. Any other sent document whose timestamp
			// is older than now minus the default flush interval goes back to the retry queue.
			// Duplicate labels make Dictionary.Add throw.
			Dictionary<string, bool> labels = new Dictionary<string, bool>();
			for (int b = 0; b < a.GetLabels().Length; b++)
			{
				labels.Add(a.GetLabels()[b], false);
			}

			CacheEntry[] entries = this.sentQueue.GetEntries();
			DateTime threshold = DateTime.Now - PendingRequestFlusher.DefaultFlushInterval;
			for (int c = 0; c < entries.Length; c++)
			{
				CacheEntry entry = entries[c];
				if (!labels.ContainsKey(entry.GetKey()) && entry.GetTimestamp() < threshold)
				{
					this.Requeue(entry.GetKey());
				}
			}

			this.Signal();
		}
	}

	/// <summary>
	/// The lock is taken per step so enqueue and confirmation calls can interleave. Dispatching
	/// stops when both queues are empty, when a document with no cached shard finds no shard to
	/// pick, or when a full pass over the retry queue finds every cached shard unavailable.
	/// </summary>
	private void DispatchPending(Guid a)
	{
		int rotated = 0;
		while (true)
		{
			lock (this.syncRoot)
			{
				if (this.extractedQueue.GetCount() > 0)
				{
					string text = this.extractedQueue.PeekFirstKey();
					bool recognized;
					// recognized is true when the key already has a cached shard, and a negative
					// index then means that shard is unavailable.
					int index = this.ResolveShard(text, out recognized);
					if (index >= 0)
					{
						ExtractedData data = this.extractedQueue.TakeFirst();
						this.SendToShard(data, index, a);
						continue;
					}

					if (!recognized)
					{
						// An unknown key with no shard to pick stops dispatch and stays at the
						// head of the extracted queue.
						break;
					}

					// The cached shard is unavailable, so the document is parked in the retry
					// queue and dispatch moves on.
					ExtractedData extractedData = this.extractedQueue.TakeFirst();
					this.retryQueue.Add(extractedData);
					continue;
				}

				if (this.retryQueue.GetCount() > 0)
				{
					string retryKey = this.retryQueue.PeekFirstKey();
					bool known;
					int index = this.ResolveShard(retryKey, out known);
					if (index < 0)
					{
						if (known)
						{
							// The blocked document is rotated to the back, and rotated counts
							// consecutive blocked documents. E.g. with 3 retry entries all
							// blocked, rotated reaches 3 on the third rotation, which is not below
							// the count, so the loop stops after one full pass.
							ExtractedData extractedData2 = this.retryQueue.TakeFirst();
							this.retryQueue.Add(extractedData2);
							if (++rotated < this.retryQueue.GetCount())
							{
								continue;
							}
						}

						break;
					}

					ExtractedData data2 = this.retryQueue.TakeFirst();
					this.SendToShard(data2, index, a);
					rotated = 0;
					continue;
				}
			}

			break;
		}
	}

	private void SendToShard(ExtractedData a, int b, Guid c)
	{
		// The document stays in the sent queue, and the router maps its key to the shard, until
		// IndexBatch confirms it or it is requeued.
		this.sentQueue.Add(a);
		this.shardRouter.AddKey(a.GetContent().DocumentKey, b);
		// shardMap translates both this worker's shard index and the target index into the values
		// the job carries. An index missing from the map throws KeyNotFoundException.
		IndexedDocumentRecord job = new IndexedDocumentRecord(this.shardMap[this.shardIndex], this.shardIndex, this.shardMap[b], b, c, a, this.options);
		this.jobQueue.Enqueue(job);
	}

	private void OnShardAvailable(int shard)
	{
		// A shard coming back may unblock retry entries, so the event is set.
		this.Signal();
	}

	private void OnShardLost(int a)
	{
		lock (this.syncRoot)
		{
			// Each key the router returns for the lost shard moves from the sent queue to the
			// retry queue.
			string[] array = this.shardRouter.GetKeys(a);
			for (int i = 0; i < array.Length; i++)
			{
				string key = array[i];
				this.Requeue(key);
			}

			this.Signal();
		}
	}

	private int ResolveShard(string docId, out bool a)
	{
		Dictionary<int, bool> unavailable = this.indexStorage.GetUnavailableShards();
		int num = this.fileIndexCache.GetId(docId);
		if (num >= 0)
		{
			a = true;
			if (unavailable.ContainsKey(num))
			{
				return -1;
			}

			return num;
		}

		a = false;
		IndexItem item = this.PickShard(unavailable);
		if (item == null)
		{
			return -1;
		}

		return item.GetIndex();
	}

	private IndexItem PickShard(Dictionary<int, bool> a)
	{
		// AddRange receives the unavailable shards and returns the candidate indexes. A uniform
		// random position picks one: e.g. 4 candidates gives Next(0, 4), so a position from 0 to
		// 3.
		int[] array = this.shardRouter.AddRange(a);
		if (array.Length == 0)
		{
			return null;
		}

		int num = this.random.Next(0, array.Length);
		int shard = array[num];
		return this.contentHolder.GetContent().Find(shard);
	}

	private void Signal()
	{
		try
		{
			// Set after Dispose throws ObjectDisposedException. It is ignored so that shard events
			// or confirmations arriving late do not fail.
			this.signal.Set();
		}
		catch (ObjectDisposedException)
		{
		}
	}

	private void Requeue(string oldDocId)
	{
		// If the sent queue holds no document for the key, nothing is added to retry, but the
		// router mapping is removed either way.
		this.shardRouter.RemoveKey(oldDocId);
		ExtractedData data = this.sentQueue.TakeByKey(oldDocId);
		if (data != null)
		{
			this.retryQueue.Add(data);
		}
	}
}
