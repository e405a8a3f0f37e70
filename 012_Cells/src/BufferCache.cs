/*
 * Holds two separate caches, each behind its own lock. The first is a fixed set of slots, indexed
 * by offset, that reuses the slot with the oldest timestamp. The second holds byte blocks by id
 * through weak references. A small ring of strong references keeps recently used blocks from being
 * collected. Both caches are built lazily on the first store, and reads before that return false.
 * Slot count, slot buffer size, the initial prune threshold and the ring size all come from the
 * key object.
 */
using System;
using System.Collections.Generic;

internal sealed partial class BufferCache
{
	private sealed partial class CacheBlock
	{
		public byte[] Data;

		public bool AllowPartial;

		public CacheBlock(byte[] buffer, int offset, int count, bool allowPartial)
		{
			boos(buffer, offset, count, allowPartial);
		}
	}

	private CacheSlot[] slots;

	private Dictionary<int, CacheSlot> slotIndex;

	/// <summary>
	/// Volatile so that the unlocked checks in EnsureInitialized, TryGetCopy and TryReadBlock see
	/// the flag only after the fields it guards are assigned.
	/// </summary>
	private volatile bool initialized;

	private readonly object syncRoot = new object();

	private CacheKey cacheKey;

	private Dictionary<int, WeakReference> blocks;

	private object blockLock;

	private int pruneThreshold;

	/// <summary>
	/// Ring of strong references to recently stored or read blocks, so their weak entries in blocks
	/// stay alive while in use.
	/// </summary>
	private object[] recentBlocks;

	private int recentIndex;

	public BufferCache(CacheKey key)
	{
		cacheKey = key;
	}

	/// <summary>
	/// Double-checked locking: the second test inside the lock stops two threads that both passed
	/// the first test from building the arrays twice.
	/// </summary>
	private void EnsureInitialized()
	{
		if (initialized)
		{
			return;
		}
		lock (syncRoot)
		{
			if (initialized)
			{
				return;
			}
			slots = new CacheSlot[cacheKey.amfu()];
			for (int i = 0; i < cacheKey.amfu(); i++)
			{
				slots[i] = new CacheSlot();
			}
			slotIndex = new Dictionary<int, CacheSlot>();
			blocks = new Dictionary<int, WeakReference>();
			blockLock = new object();
			pruneThreshold = cacheKey.amfv();
			recentBlocks = new object[cacheKey.amfw()];
			initialized = true;
		}
	}

	public void Store(CacheSlot slot)
	{
		EnsureInitialized();
		lock (syncRoot)
		{
			// An offset that is already cached only takes the incoming timestamp; its bytes are
			// not copied again.
			if (slotIndex.TryGetValue(slot.Offset, out var target) && target != null)
			{
				target.Timestamp = slot.Timestamp;
				return;
			}
			// A linear scan picks the slot with the earliest timestamp. Because CopySlot stamps
			// the current time on every store and read, this slot is the one used least recently.
			int oldest = 0;
			DateTime oldestTime = slots[0].Timestamp;
			for (int i = 1; i < cacheKey.amfu(); i++)
			{
				if (slots[i].Timestamp < oldestTime)
				{
					oldest = i;
					oldestTime = slots[i].Timestamp;
				}
			}
			target = slots[oldest];
			// A slot's buffer is allocated on its first use. When a slot is reused, its old offset
			// is mapped to null rather than removed, so a later lookup of that offset misses.
			if (target.aoks == null)
			{
				target.aoks = new byte[cacheKey.amfs()];
			}
			else
			{
				slotIndex[target.Offset] = null;
			}
			CopySlot(slot, target);
			slotIndex[target.Offset] = target;
			// Stale null entries pile up as slots are reused. With 8 slots, the purge runs once
			// the index holds 17 or more keys.
			if (slotIndex.Count > cacheKey.amfu() * 2)
			{
				RemoveEmptySlots();
			}
		}
	}

	private void RemoveEmptySlots()
	{
		Dictionary<int, CacheSlot> index = slotIndex;
		List<int> emptyKeys = new List<int>();
		foreach (KeyValuePair<int, CacheSlot> item in index)
		{
			if (item.Value == null)
			{
				emptyKeys.Add(item.Key);
			}
		}
		foreach (int emptyKey in emptyKeys)
		{
			index.Remove(emptyKey);
		}
	}

	/// <summary>
	/// The caller's slot must already hold a buffer of at least amfs() bytes, because CopySlot
	/// copies that many bytes into it.
	/// </summary>
	public bool TryGetCopy(int offset, ref CacheSlot copy)
	{
		if (!initialized)
		{
			return false;
		}
		lock (syncRoot)
		{
			if (slotIndex.TryGetValue(offset, out var source) && source != null)
			{
				CopySlot(source, copy);
				return true;
			}
		}
		return false;
	}

	private void CopySlot(CacheSlot source, CacheSlot target)
	{
		// Stamps the source with the current time, so both a read and a store count as use for
		// eviction.
		source.Timestamp = DateTime.UtcNow;
		target.Offset = source.Offset;
		target.Length = source.Length;
		target.Timestamp = source.Timestamp;
		Buffer.BlockCopy(source.aoks, 0, target.aoks, 0, cacheKey.amfs());
	}

	/// <summary>
	/// Does nothing if the block is already in the ring. Otherwise it overwrites the entry at the
	/// current position, which drops that older block's strong reference.
	/// </summary>
	private void KeepAlive(object block)
	{
		for (int i = 0; i < recentBlocks.Length; i++)
		{
			if (recentBlocks[i] == block)
			{
				return;
			}
		}
		recentBlocks[recentIndex] = block;
		recentIndex++;
		if (recentIndex == recentBlocks.Length)
		{
			recentIndex = 0;
		}
	}

	/// <summary>
	/// Rebuilds the dictionary with only entries whose targets are still alive. The next threshold
	/// is twice the live count but at least 10: 3 live entries give 10, and 12 give 24.
	/// </summary>
	private void PruneBlocks()
	{
		if (blocks.Count < pruneThreshold)
		{
			return;
		}
		Dictionary<int, WeakReference> alive = new Dictionary<int, WeakReference>();
		foreach (KeyValuePair<int, WeakReference> item in blocks)
		{
			if (!item.Value.IsAlive)
			{
				continue;
			}
			alive.Add(item.Key, item.Value);
		}
		blocks = alive;
		pruneThreshold = Math.Max(alive.Count * 2, 10);
	}

	/// <summary>
	/// A live block under the same id is refreshed through boos only when the new count is larger
	/// than its current data length. Otherwise its bytes are kept.
	/// </summary>
	public void StoreBlock(int blockId, byte[] buffer, int offset, int count, bool allowPartial)
	{
		EnsureInitialized();
		lock (blockLock)
		{
			CacheBlock block = null;
			if (blocks.TryGetValue(blockId, out var reference))
			{
				block = reference.Target as CacheBlock;
			}
			if (block != null)
			{
				if (block.Data.Length < count)
				{
					block.boos(buffer, offset, count, allowPartial);
				}
			}
			else
			{
				// Pruning runs only when a new entry is about to be added, so the dictionary grows
				// by at most one entry past the threshold.
				PruneBlocks();
				block = new CacheBlock(buffer, offset, count, allowPartial);
				blocks[blockId] = new WeakReference(block);
			}
			KeepAlive(block);
		}
	}

	/// <summary>
	/// Copies from the start of the block's data. If the block is shorter than count, for example
	/// 100 bytes against a request of 150, it returns 100 bytes when partial reads are allowed and
	/// false otherwise. An unknown id or a collected block also returns false.
	/// </summary>
	public bool TryReadBlock(int blockId, byte[] buffer, int offset, int count, out int bytesRead)
	{
		bytesRead = 0;
		if (!initialized)
		{
			return false;
		}
		lock (blockLock)
		{
			if (!blocks.TryGetValue(blockId, out var reference))
			{
				return false;
			}
			CacheBlock block = reference.Target as CacheBlock;
			if (block == null)
			{
				return false;
			}
			int length = block.Data.Length;
			bytesRead = count;
			if (length < count)
			{
				if (!block.AllowPartial)
				{
					return false;
				}
				bytesRead = length;
			}
			Buffer.BlockCopy(block.Data, 0, buffer, offset, bytesRead);
			KeepAlive(block);
			return true;
		}
	}
}
