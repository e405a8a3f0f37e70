/*
 * Runs one optimization pass from the shard at shardIndex against every shard listed in
 * shardHolder. Start marks each target as pending, records when its task was queued, and queues
 * one OptimizeTask per target. It waits on the session unless the options say async. Each target
 * is then settled in one of three ways: OnTaskCompleted when its task reports back, CheckTimeouts
 * when it is overdue and unreported, or OnShardDisconnected when its connection drops. Each of
 * these removes the target from pendingShards and startTimes while holding syncRoot, and calls
 * Complete when that removal reports true. The constructor subscribes to disconnect events, and
 * Dispose removes that subscription.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using GalnoRas.Search.Options;
using GalnoRas.Search.Scaling.Events;

internal sealed class ShardOptimizer : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	
	private readonly int shardIndex;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	
	private readonly NodeEventHub eventHub;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	
	private readonly ErrorLogger errorLogger;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	
	private readonly SessionRegistry sessionRegistry;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	
	private readonly LockedStringSet pendingShards;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	
	private readonly IndexStorage indexStorage;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	
	private readonly ContentHolder2 shardHolder;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	
	private readonly Dictionary<int, int> shardNodes;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	
	private readonly JobQueue jobQueue;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	
	private readonly OptimizeOptions options;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	
	private readonly int totalShards;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	
	private int completedShards;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	
	private readonly OperationHandle operation;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	
	private Action completed;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	
	private readonly Dictionary<int, DateTime> startTimes = new Dictionary<int, DateTime>();
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	
	private readonly object syncRoot = new object();
	public ShardOptimizer(int shardIndex, NodeEventHub eventHub, ErrorLogger errorLogger, SessionRegistry sessionRegistry, LockedStringSet pendingShards, IndexStorage indexStorage, ContentHolder2 shardHolder, Dictionary<int, int> shardNodes, JobQueue jobQueue, OptimizeOptions options)
	{
		this.shardIndex = shardIndex;
		this.eventHub = eventHub;
		this.errorLogger = errorLogger;
		this.sessionRegistry = sessionRegistry;
		this.pendingShards = pendingShards;
		this.indexStorage = indexStorage;
		this.indexStorage.AddShardDisconnectedHandler(OnShardDisconnected);
		this.shardHolder = shardHolder;
		this.shardNodes = shardNodes;
		this.jobQueue = jobQueue;
		this.options = options;
		totalShards = shardHolder.GetContent().GetCount();
		operation = sessionRegistry.CreateSession();
	}
	/// <summary>
	/// Uses a lock-free compare-exchange loop that retries if another thread replaced the delegate
	/// between reading it and storing the new combination.
	/// </summary>
	public void AddCompletedHandler(Action handler)
	{
		Action action = completed;
		Action action2;
		do
		{
			action2 = action;
			Action value = (Action)Delegate.Combine(action2, handler);
			action = Interlocked.CompareExchange(ref completed, value, action2);
		}
		while ((object)action != action2);
	}
	public void RemoveCompletedHandler(Action handler)
	{
		Action action = completed;
		Action action2;
		do
		{
			action2 = action;
			Action value = (Action)Delegate.Remove(action2, handler);
			action = Interlocked.CompareExchange(ref completed, value, action2);
		}
		while ((object)action != action2);
	}
	public void Dispose()
	{
		IndexStorage indexStorage = this.indexStorage;
		
		indexStorage.RemoveShardDisconnectedHandler(OnShardDisconnected);
	}
	/// <summary>
	/// All targets are added to pendingShards before any task is queued, so a completion that
	/// arrives early still finds its shard pending. The lock is released before WaitForResult, so
	/// callbacks that need syncRoot can still run while Start waits.
	/// </summary>
	public void Start()
	{
		object obj = syncRoot;
		string[] array;
		bool flag = false;
		try
		{
			Monitor.Enter(obj, ref flag);
			array = new string[shardHolder.GetContent().GetCount()];
			for (int i = 0; i < shardHolder.GetContent().GetCount(); i++)
			{
				int shard = shardHolder.GetContent().GetItem(i).GetShardIndex();
				array[i] = shard.ToString(CultureInfo.InvariantCulture);
			}
			pendingShards.AddAll(array);
			// One timestamp is shared by all targets, so they all time out against the same start.
			DateTime now = DateTime.Now;
			for (int j = 0; j < shardHolder.GetContent().GetCount(); j++)
			{
				int targetShard = shardHolder.GetContent().GetItem(j).GetShardIndex();
				startTimes.Add(targetShard, now);
				OptimizeTask msg = new OptimizeTask(shardNodes[shardIndex], shardIndex, shardNodes[targetShard], targetShard, operation.GetId());
				jobQueue.Enqueue(msg);
			}
		}
		finally
		{

			if (flag)
			{
				Monitor.Exit(obj);
			}
		}
		if (!options.IsAsync)
		{
			operation.WaitForResult();
		}
	}
	public void OnTaskCompleted(DocumentEntry entry)
	{
		// The session id comes from the reported entry, not from this instance's operation, and is
		// the one passed to Complete.
		Guid sessionId = entry.GetIdentifier();
		int sourceShard = entry.GetTask().GetSourceShard();
		int targetShard = entry.GetTask().GetTargetShard();
		object obj = syncRoot;
		bool lockTaken = false;
		try
		{
			Monitor.Enter(obj, ref lockTaken);
			startTimes.Remove(targetShard);
			string s = targetShard.ToString(CultureInfo.InvariantCulture);
			bool flag = pendingShards.Remove(s);
			completedShards++;
			eventHub.RaiseOptimizationProgressChanged(sourceShard, targetShard, completedShards, totalShards);
			if (flag)
			{
				Complete(sessionId);
			}
		}
		finally
		{

			if (lockTaken)
			{
				Monitor.Exit(obj);
			}
		}
	}
	public void CheckTimeouts(FileMetadataRecord record)
	{
		object obj = syncRoot;
		bool flag = false;
		try
		{
			Monitor.Enter(obj, ref flag);
			// A shard is overdue once its start time is earlier than now minus the default flush
			// interval.
			DateTime dateTime = DateTime.Now - PendingRequestFlusher.DefaultFlushInterval;
			Dictionary<int, string> reportedShards = new Dictionary<int, string>();
			// Tags and indexes are read as parallel arrays. A repeated index makes Add throw
			// ArgumentException.
			for (int i = 0; i < record.GetTags().Length; i++)
			{
				string value = record.GetTags()[i];
				int key = record.GetIndexes()[i];
				reportedShards.Add(key, value);
			}
			// The loop walks a copy of startTimes, because FinishShard removes entries from it
			// during the walk.
			foreach (KeyValuePair<int, DateTime> item in new List<KeyValuePair<int, DateTime>>(startTimes))
			{
				int shard = item.Key;
				DateTime startTime = item.Value;
				if (!reportedShards.ContainsKey(shard) && startTime < dateTime)
				{
					LogOptimizationError(shard);
					FinishShard(shard);
				}
			}
		}
		finally
		{

			if (flag)
			{
				Monitor.Exit(obj);
			}
		}
	}
	private void LogOptimizationError(int shard)
	{
		
		errorLogger.LogError("Optimization error on the shard: " + shard);
	}
	private void LogConnectionBroken(int shard)
	{
		
		errorLogger.LogError("Optimization cannot be performed due to a broken connection to the shard: " + shard);
	}
	/// <summary>
	/// Runs inside syncRoot, because every caller holds that lock. The handlers and the event
	/// therefore run while the lock is held. The session is then removed from the registry and
	/// given a null result.
	/// </summary>
	private void Complete(Guid sessionId)
	{
		Action action = completed;
		if (action != null)
		{
			action();
		}
		eventHub.RaiseOptimizationCompleted();
		sessionRegistry.RemoveSession(sessionId).SetResult(null);
	}
	private void OnShardDisconnected(int shard)
	{
		object obj = syncRoot;
		bool flag = false;
		try
		{
			Monitor.Enter(obj, ref flag);
			LogConnectionBroken(shard);
			FinishShard(shard);
		}
		finally
		{

			if (flag)
			{
				Monitor.Exit(obj);
			}
		}
	}
	private void FinishShard(int shard)
	{
		startTimes.Remove(shard);
		string s = shard.ToString(CultureInfo.InvariantCulture);
		if (pendingShards.Remove(s))
		{
			Complete(operation.GetId());
		}
	}
}
