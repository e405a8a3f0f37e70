/*
 * Drains keyed ToleranceValue items from a PendingQueue and passes each to SaveAttempt from
 * RetryingSaver. A run starts only while activeCount is below GetMaxConcurrency, which is fixed at
 * 1. Index and cache must be set before Reset2 is called, because both are dereferenced there. Any
 * exception ends the loop and goes to cache.OnError, and the cache is always shut down when the
 * run finishes.
 */
using System;
using System.Collections.Generic;
using System.Threading;

internal sealed class QueueWorker : RetryingSaver, IKeyedStore<ToleranceValue>, IStage<ToleranceValue>
{
	private PendingQueue<ToleranceValue> index;

	private BoundedPool<ToleranceValue> cache;

	private volatile int activeCount;

	private readonly object syncRoot = new object();

	public QueueWorker(string name)
		: base(null, name)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public PendingQueue<ToleranceValue> GetIndex()
	{
		return index;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetIndex(PendingQueue<ToleranceValue> value)
	{
		index = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public BoundedPool<ToleranceValue> GetCache()
	{
		return cache;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetCache(BoundedPool<ToleranceValue> value)
	{
		cache = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetMaxConcurrency()
	{
		return 1;
	}

	/// <summary>
	/// Ignores the value, so the concurrency limit stays at 1.
	/// </summary>
	public void SetMaxConcurrency(int value)
	{
	}

	public override void Reset2()
	{
		if (!TryAcquire())
		{
			TraceLog.WriteMessage("EntityTask ending.", this);
			return;
		}
		try
		{
			TraceLog.WriteMessage("EntityTask starting.", this);
			KeyValuePair<int, ToleranceValue> keyValuePair;
			// The loop stops when the queue yields key -1 or a null value.
			while ((keyValuePair = index.GetNextPair()).Key != -1 && keyValuePair.Value != null)
			{
				SaveAttempt(keyValuePair.Value, keyValuePair.Key);
				// This message is logged only after SaveAttempt has returned for that item.
				TraceLog.WriteMessage($"Task ID: {keyValuePair.Key} Info- Entity Task started processing.", this);
			}
		}
		catch (Exception ex)
		{
			cache.OnError(ex);
		}
		finally
		{
			cache.Shutdown();
			TraceLog.WriteMessage("EntityTask ending.", this);
		}
	}

	/// <summary>
	/// A quick check without the lock rejects early, and activeCount is volatile so that read sees
	/// the latest write. The check is repeated under the lock so that two threads cannot both
	/// increment.
	/// </summary>
	private bool TryAcquire()
	{
		if (activeCount >= GetMaxConcurrency())
		{
			return false;
		}
		while (true)
		{
			try
			{
				lock (syncRoot)
				{
					if (activeCount >= GetMaxConcurrency())
					{
						return false;
					}
					activeCount++;
					return true;
				}
			}
			catch (ThreadInterruptedException)
			{
			}
		}
	}
}
