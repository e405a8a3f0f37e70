/*
 * Holds two independent caches, each behind its own lock. The first is a fixed pool of Depth
 * TimedBuffer slots keyed by Offset; a new offset takes over the slot with the oldest Stamp. The
 * second maps ids to weakly held CachedBlock copies, with a small ring of strong references that
 * keeps recently used blocks from being collected. Both caches are allocated on the first Store or
 * StoreBlock, and until then TryGetEntry and TryLoadBlock return false. Reads copy bytes out into
 * buffers the caller supplies.
 */
using System;
using System.Collections.Generic;

internal sealed class BlockCache
{
    /// <summary>
    /// Fixed pool of slots: slots are reused, never added or removed.
    /// </summary>
    private TimedBuffer[] entries;

    private readonly object syncRoot = new object();

    /// <summary>
    /// Maps an Offset to its slot; an evicted offset stays as a null value until RemoveEmptyEntries
    /// sweeps it out.
    /// </summary>
    private Dictionary<int, TimedBuffer> entriesByOffset;

    /// <summary>
    /// Volatile because it is read outside the lock, both by the fast path of EnsureInitialized and
    /// by the Try methods.
    /// </summary>
    private volatile bool initialized;

    private ParameterSet parameters;

    private Dictionary<int, WeakReference> blocks;

    private object blockLock;

    /// <summary>
    /// Number of blocks at which PruneBlocks rebuilds the map; starts at Step() and is then reset
    /// from the number of surviving blocks.
    /// </summary>
    private int pruneThreshold;

    /// <summary>
    /// Ring of strong references, with recentIndex as the next slot to overwrite.
    /// </summary>
    private object[] recentBlocks;

    private int recentIndex;

    public BlockCache(ParameterSet parameters)
    {
        this.parameters = parameters;
    }

    /// <summary>
    /// Double-checked locking: the second test inside the lock stops two racing threads from both
    /// allocating the caches.
    /// </summary>
    private void EnsureInitialized()
    {
        if (this.initialized)
        {
            return;
        }
        lock (syncRoot)
        {
            if (this.initialized)
            {
                return;
            }
            this.entries = new TimedBuffer[this.parameters.Depth()];
            for (int i = 0; i < this.parameters.Depth(); i++)
            {
                this.entries[i] = new TimedBuffer();
            }
            this.entriesByOffset = new Dictionary<int, TimedBuffer>();
            this.blocks = new Dictionary<int, WeakReference>();
            this.blockLock = new object();
            this.pruneThreshold = this.parameters.Step();
            this.recentBlocks = new object[this.parameters.Count()];
            this.initialized = true;
        }
    }

    public void Store(TimedBuffer buffer)
    {
        this.EnsureInitialized();
        lock (syncRoot)
        {
            TimedBuffer entry;
            // For an offset that is already cached, only the stamp is refreshed and the data is
            // not copied again.
            if (this.entriesByOffset.TryGetValue(buffer.Offset, out entry) && entry != null)
            {
                entry.Stamp = buffer.Stamp;
                return;
            }
            // A linear scan picks the slot with the oldest stamp, and on ties the lower index
            // wins; for example, stamps t5, t2, t2 select index 1.
            DateTime oldest = this.entries[0].Stamp;
            int num = 0;
            for (int i = 1; i < this.parameters.Depth(); i++)
            {
                if (this.entries[i].Stamp < oldest)
                {
                    oldest = this.entries[i].Stamp;
                    num = i;
                }
            }
            entry = this.entries[num];
            // Data is allocated at Ceiling bytes on a slot's first use; for an occupied slot, the
            // old offset is mapped to null instead of being removed, and the sweep below clears it
            // later.
            if (entry.Data == null)
            {
                entry.Data = new byte[this.parameters.Ceiling()];
            }
            else
            {
                this.entriesByOffset[entry.Offset] = null;
            }
            // CopyEntry also restamps the incoming buffer with the current UTC time before it
            // copies.
            this.CopyEntry(buffer, entry);
            this.entriesByOffset[entry.Offset] = entry;
            // Stale keys are swept once the map holds more than twice Depth keys; with Depth 4,
            // the sweep runs at 9 keys.
            if (this.entriesByOffset.Count > this.parameters.Depth() * 2)
            {
                this.RemoveEmptyEntries();
            }
        }
    }

    private void RemoveEmptyEntries()
    {
        Dictionary<int, TimedBuffer> dictionary = this.entriesByOffset;
        List<int> list = new List<int>();
        foreach (KeyValuePair<int, TimedBuffer> item in dictionary)
        {
            if (item.Value == null)
            {
                list.Add(item.Key);
            }
        }
        foreach (int item2 in list)
        {
            dictionary.Remove(item2);
        }
    }

    /// <summary>
    /// On a hit the cached bytes go into the caller's item, whose Data must hold at least Ceiling
    /// bytes, and CopyEntry restamps the cached entry, so a read counts as recent use for eviction.
    /// </summary>
    public bool TryGetEntry(int piNo, ref TimedBuffer item)
    {
        if (!this.initialized)
        {
            return false;
        }
        lock (syncRoot)
        {
            TimedBuffer entry;
            if (this.entriesByOffset.TryGetValue(piNo, out entry) && entry != null)
            {
                this.CopyEntry(entry, item);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The source is stamped first, so both entries end up with the same time; Ceiling bytes are
    /// copied whatever Length says, so both arrays need at least that size.
    /// </summary>
    private void CopyEntry(TimedBuffer source, TimedBuffer dest)
    {
        source.Stamp = DateTime.UtcNow;
        dest.Offset = source.Offset;
        dest.Length = source.Length;
        dest.Stamp = source.Stamp;
        Buffer.BlockCopy(source.Data, 0, dest.Data, 0, this.parameters.Ceiling());
    }

    /// <summary>
    /// An object already in the ring is left where it is; otherwise it overwrites the oldest slot
    /// in turn, so with Count 3 the slots fill 0, 1, 2 and then wrap back to 0.
    /// </summary>
    private void KeepAlive(object obj)
    {
        for (int i = 0; i < this.recentBlocks.Length; i++)
        {
            if (this.recentBlocks[i] == obj)
            {
                return;
            }
        }
        this.recentBlocks[this.recentIndex] = obj;
        this.recentIndex++;
        if (this.recentIndex == this.recentBlocks.Length)
        {
            this.recentIndex = 0;
        }
    }

    /// <summary>
    /// Keeps only the ids whose blocks are still alive; for example, 30 entries with 6 alive leave
    /// a threshold of max(12, 10) = 12.
    /// </summary>
    private void PruneBlocks()
    {
        if (this.blocks.Count >= this.pruneThreshold)
        {
            Dictionary<int, WeakReference> dictionary = new Dictionary<int, WeakReference>();
            foreach (KeyValuePair<int, WeakReference> item in this.blocks)
            {
                if (item.Value.IsAlive)
                {
                    dictionary.Add(item.Key, item.Value);
                }
            }
            this.blocks = dictionary;
            this.pruneThreshold = Math.Max(dictionary.Count * 2, 10);
        }
    }

    /// <summary>
    /// A live block is replaced only by longer data; shorter or equal data keeps the old bytes and
    /// the old allowPartial flag. Pruning runs only before a new insertion, and both paths refresh
    /// the block in the ring.
    /// </summary>
    public void StoreBlock(int piSetId, byte[] seed, int seedOff, int seedlen, bool isDepSet)
    {
        this.EnsureInitialized();
        lock (this.blockLock)
        {
            WeakReference weakReference;
            CachedBlock block;
            if (this.blocks.TryGetValue(piSetId, out weakReference) && (block = (weakReference.Target as CachedBlock)) != null)
            {
                if (block.data.Length < seedlen)
                {
                    block.Assign(seed, seedOff, seedlen, isDepSet);
                }
            }
            else
            {
                this.PruneBlocks();
                block = new CachedBlock(seed, seedOff, seedlen, isDepSet);
                this.blocks[piSetId] = new WeakReference(block);
            }
            this.KeepAlive(block);
        }
    }

    /// <summary>
    /// Copies wanted bytes, or, if the block is shorter and allows partial reads, its whole length;
    /// for example, a 100-byte block asked for 120 gives outLen 100, or false without allowPartial.
    /// outLen stays 0 on any miss.
    /// </summary>
    public bool TryLoadBlock(int piSetId, byte[] rslt, int rsltOff, int wanted, out int outLen)
    {
        outLen = 0;
        if (!this.initialized)
        {
            return false;
        }
        lock (this.blockLock)
        {
            WeakReference weakReference;
            if (!this.blocks.TryGetValue(piSetId, out weakReference))
            {
                return false;
            }
            CachedBlock block = weakReference.Target as CachedBlock;
            if (block == null)
            {
                return false;
            }
            int num = block.data.Length;
            outLen = wanted;
            if (num < wanted)
            {
                if (!block.allowPartial)
                {
                    return false;
                }
                outLen = num;
            }
            Buffer.BlockCopy(block.data, 0, rslt, rsltOff, outLen);
            this.KeepAlive(block);
        }
        return true;
    }

    /// <summary>
    /// Owns a private copy of the bytes, so the caller's array can change afterwards without
    /// affecting the cache.
    /// </summary>
    private sealed class CachedBlock
    {
        public byte[] data;

        public bool allowPartial;

        public CachedBlock()
        {
        }

        public CachedBlock(byte[] source, int offset, int length, bool allowPartial)
        {
            this.Assign(source, offset, length, allowPartial);
        }

        public void Assign(byte[] source, int offset, int length, bool allowPartial)
        {
            this.data = new byte[length];
            Buffer.BlockCopy(source, offset, this.data, 0, length);
            this.allowPartial = allowPartial;
        }
    }
}
