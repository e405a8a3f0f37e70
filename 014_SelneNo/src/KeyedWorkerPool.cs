/*
 * Runs IEventSource items on background worker threads. Items are queued under their priority
 * value, and each one is stamped with a rising version number. SetPosition enqueues and sets
 * workAvailable. Each worker takes items through cbra, calls Refresh, then removes the item's
 * priority from activeKeys and sets the event again. WaitUntilIdle polls until every queue is
 * empty and no key is active. Wherever both locks are held, queues is locked before activeKeys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

internal sealed partial class KeyedWorkerPool : IPositionSource
{
	/// <summary>
	/// Counter stamped onto each enqueued item; it is read and incremented only under the queues
	/// lock, so versions are unique and rise in enqueue order.
	/// </summary>
	private long nextVersion;

	public KeyedWorkerPool() : this(0)
	{
	}

	private readonly System.Collections.Generic.List<System.Threading.Thread> workers = new System.Collections.Generic.List<System.Threading.Thread>();

	/// <summary>
	/// One FIFO queue per priority value, created on the first SetPosition for that priority.
	/// </summary>
	private readonly System.Collections.Generic.Dictionary<int, System.Collections.Generic.Queue<IEventSource>> queues;

	/// <summary>
	/// Priorities whose items are being processed; IsQueueReady treats a queue as ready only when
	/// its key is absent here.
	/// </summary>
	private readonly KeyedWorkerPool.ActiveKeySet<int> activeKeys;

	/// <summary>
	/// Manual-reset event, set whenever an item is queued or a worker finishes; it stays signalled
	/// until it is reset explicitly.
	/// </summary>
	private readonly System.Threading.ManualResetEvent workAvailable;

	public KeyedWorkerPool(int threadsCount)
	{
		this.queues = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Queue<IEventSource>>();
		this.activeKeys = new KeyedWorkerPool.ActiveKeySet<int>();
		this.workAvailable = new System.Threading.ManualResetEvent(false);
		// A threadsCount of zero or less starts one worker per processor. Each worker is a
		// background thread that loops forever.
		int num = (threadsCount > 0) ? threadsCount : System.Environment.ProcessorCount;
		for (int i = 0; i < num; i++)
		{
			System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(this.WorkerLoop));
			// Background threads do not keep the process running after the foreground threads end,
			// which matters because these loops never return normally.
			thread.IsBackground = true;
			this.workers.Add(thread);
			thread.Start();
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public long GetPosition()
	{
		long result;
		lock (this.queues)
		{
			lock (this.activeKeys)
			{
				long num = 0L;
				foreach (System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Queue<IEventSource>> keyValuePair in this.queues)
				{
					// Adds up GetTimestamp over every queued item across all priorities; the
					// selector delegate is created once and cached in a static field.
					num += EnumerableExtensions.Sum<IEventSource>(keyValuePair.Value, KeyedWorkerPool.Selectors.PendingCountSelector ?? (KeyedWorkerPool.Selectors.PendingCountSelector = new Selector3<long, IEventSource>(KeyedWorkerPool.Selectors.Instance.SelectPendingCount)));
				}
				result = num;
			}
		}
		return result;
	}

	public void SetPosition(IEventSource item)
	{
		lock (this.queues)
		{
			System.Collections.Generic.Queue<IEventSource> queue = null;
			// The priority is the queue key; for example, two items with priority 5 share one
			// queue.
			if (!this.queues.TryGetValue(item.GetPriority(), out queue))
			{
				queue = new System.Collections.Generic.Queue<IEventSource>();
				this.queues.Add(item.GetPriority(), queue);
			}
			// The version is assigned under the same lock as the enqueue, so version order matches
			// queue order within a priority.
			item.SetVersion(this.nextVersion);
			this.nextVersion += 1L;
			queue.Enqueue(item);
			this.workAvailable.Set();
		}
	}

	public void WaitUntilIdle()
	{
		bool busy;
		do
		{
			lock (this.queues)
			{
				lock (this.activeKeys)
				{
					// Busy while any queue still holds items or any priority is still active; both
					// are read together under both locks.
					busy = EnumerableExtensions.Sum<System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Queue<IEventSource>>>(this.queues, KeyedWorkerPool.Selectors.QueueCountSelector ?? (KeyedWorkerPool.Selectors.QueueCountSelector = new Selector3<int, System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Queue<IEventSource>>>(KeyedWorkerPool.Selectors.Instance.SelectQueueCount))) > 0 || this.activeKeys.Count > 0;
				}
			}
			// Yields the time slice between polls; there is no timeout, so this returns only once
			// the pool has drained.
			System.Threading.Thread.Sleep(0);
		}
		while (busy);
	}

	private void WorkerLoop()
	{
		try
		{
			do
			{
				IEventSource item = this.cbra();
				// A null item skips straight to the next iteration.
				if (item != null)
				{
					try
					{
						// Exceptions from Refresh are swallowed, so a failing item neither stops
						// the worker nor leaves its priority active.
						item.Refresh();
					}
					catch (Exception)
					{
					}
					lock (this.activeKeys)
					{
						// Removing the priority and setting the event lets IsQueueReady report
						// that priority's queue as ready again.
						this.activeKeys.Remove(item.GetPriority());
						this.workAvailable.Set();
					}
				}
			}
			while (true);
		}
		catch (Exception)
		{
		}
	}

	private bool IsQueueReady(System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Queue<IEventSource>> entry)
	{
		// A queue is ready when it is non-empty and its priority is not in activeKeys.
		return !this.activeKeys.Contains(entry.Key) && entry.Value.Count != 0;
	}

	[Serializable]
	private sealed class Selectors
	{
		public static Selector3<long, IEventSource> PendingCountSelector;

		public static Selector3<int, System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Queue<IEventSource>>> QueueCountSelector;

		public static Converter2<System.Collections.Generic.Queue<IEventSource>, System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Queue<IEventSource>>> QueueSelector;

		public static readonly KeyedWorkerPool.Selectors Instance = new KeyedWorkerPool.Selectors();

		internal long SelectPendingCount(IEventSource item)
		{
			return item.GetTimestamp();
		}

		internal int SelectQueueCount(System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Queue<IEventSource>> entry)
		{
			return entry.Value.Count;
		}

		internal System.Collections.Generic.Queue<IEventSource> SelectQueue(System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Queue<IEventSource>> entry)
		{
			return entry.Value;
		}
	}

	/// <summary>
	/// Set built on a Dictionary whose values are always null; only the keys carry meaning.
	/// </summary>
	internal sealed class ActiveKeySet<T> : System.Collections.Generic.ICollection<T>, System.Collections.Generic.IEnumerable<T>, System.Collections.IEnumerable
	{
		private readonly System.Collections.Generic.Dictionary<T, object> items;

		public ActiveKeySet()
		{
			this.items = new System.Collections.Generic.Dictionary<T, object>();
		}

		public ActiveKeySet(System.Collections.Generic.IEnumerable<T> collection)
		{
			this.items = new System.Collections.Generic.Dictionary<T, object>();
			if (collection == null)
			{
				return;
			}
			foreach (T current in collection)
			{
				this.Add(current);
			}
		}

		public int Count
		{
			get
			{
				return this.items.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public KeyedWorkerPool.ActiveKeySet<T> CreateEmpty()
		{
			return new KeyedWorkerPool.ActiveKeySet<T>();
		}

		public void Add(T item)
		{
			// Null is rejected only for reference types; adding an existing item does nothing
			// because the indexer just overwrites it.
			if (!(item is System.ValueType) && null == (object)item)
			{
				throw new System.ArgumentNullException(StringTable.GetString(1522535916));
			}
			this.items[item] = null;
		}

		public void Clear()
		{
			this.items.Clear();
		}

		public bool Contains(T item)
		{
			return this.items.ContainsKey(item);
		}

		public bool Remove(T item)
		{
			return this.items.Remove(item);
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			if (array == null)
			{
				throw new System.ArgumentNullException(StringTable.GetString(1522535889));
			}
			// Checks that Count items fit from arrayIndex onward; for example, an array of length
			// 5 with index 3 and Count 3 throws.
			if (arrayIndex < 0 || arrayIndex > array.Length || array.Length - arrayIndex < this.Count)
			{
				throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522535898));
			}
			this.items.Keys.CopyTo(array, arrayIndex);
		}

		public System.Collections.Generic.IEnumerator<T> GetEnumerator()
		{
			return this.items.Keys.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		public System.Collections.Generic.List<T> ToList()
		{
			// Copies the keys into a new list in the dictionary's enumeration order.
			return new System.Collections.Generic.List<T>(this);
		}
	}
}
