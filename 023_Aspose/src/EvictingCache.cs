using System;
using System.Collections.Generic;

/// <summary>
/// Cache that evicts items in the order they were stored, keeping a queue of slot indexes next to
/// the CacheBase bookkeeping. Add stores an item only when item.d() is null, and it evicts the
/// oldest entry first if t() + u() + item.n() exceeds CacheLimits.mbv(). TrimTo and the
/// out-of-memory path in Store evict through the same queue.
/// </summary>
internal sealed class EvictingCache<T> : CacheBase<T>
{
	private Queue<int> evictionQueue;

	private int evictionCount;

	public EvictingCache(CacheOptions options, CacheItem<T>[] items, int size)
		: base(options, items, size)
	{
		evictionQueue = new Queue<int>(items.Length);
		evictionCount = 0;
	}

	public override void Add(CacheItem<T> item, int index)
	{
		if (item.d() == null)
		{
			if (t() + u() + item.n() > CacheLimits.mbv())
			{
				EvictOne();
			}
			Store(item, index);
		}
	}

	public override void Clear()
	{
		lock (this)
		{
			B(0L);
			evictionQueue.Clear();
			evictionCount = 0;
		}
	}

	public override void Resize(CacheItem<T>[] items)
	{
		base.Resize(items);
		Queue<int> queue = new Queue<int>(items.Length);
		int length = items.Length;
		while (evictionQueue.Count > 0)
		{
			int index = evictionQueue.Dequeue();
			// Indexes beyond the new array are dropped, and the remaining ones keep their order.
			if (index < length)
			{
				queue.Enqueue(index);
			}
		}
		evictionQueue = queue;
	}

	protected override void TrimTo(long limit)
	{
		while (t() > limit && evictionQueue.Count > 0)
		{
			EvictOne();
		}
	}

	private bool EvictOne()
	{
		if (evictionQueue.Count == 0)
		{
			return false;
		}
		// The dequeued index is consumed even when the item has no d() value and false is
		// returned.
		int index = evictionQueue.Dequeue();
		CacheItem<T> item = g()[index];
		lock (item)
		{
			if (item.d() == null)
			{
				return false;
			}
			X();
			long size = u() + item.n();
			Y().vviFd(index, item);
			item.t(true);
			item.v(null);
			B(t() - size);
			int count = evictionCount;
			evictionCount = count + 1;
			// The counter runs from 0 to 30. The 31st successful eviction resets it and calls
			// GC.Collect unless m() is true.
			if (count >= 30)
			{
				evictionCount = 0;
				if (!m())
				{
					GC.Collect();
				}
			}
		}
		return true;
	}

	private bool EvictMany(int count)
	{
		bool evicted = false;
		while (count-- > 0)
		{
			if (EvictOne())
			{
				evicted = true;
			}
		}
		return evicted;
	}

	private void Store(CacheItem<T> item, int index)
	{
		try
		{
			MemoryGuard.d((u() + (int)item.n()) * 2, CacheLimits.v());
			item.v(V());
			if (item.c())
			{
				Y().vviFv(index, item);
			}
			evictionQueue.Enqueue(index);
			B(t() + (u() + item.n()));
		}
		catch (OutOfMemoryException)
		{
			// On OutOfMemoryException, up to three queued entries are evicted. If any eviction
			// succeeded, a collection is forced and Store retries; otherwise the exception
			// propagates.
			if (EvictMany(3))
			{
				GC.Collect();
				Store(item, index);
				return;
			}
			throw;
		}
	}
}
