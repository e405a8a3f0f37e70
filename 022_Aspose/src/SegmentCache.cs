/*
 * Caches data in two separate stores, each guarded by its own lock. The first is a fixed pool of
 * CacheEntry2 slots, one per settings height, indexed by offset and recycled by oldest timestamp.
 * The second maps integer keys to weakly held CacheSegment buffers, and a small ring of strong
 * references keeps the most recently touched segments alive. Both stores are built on the first
 * Store or StoreSegment call, and lookups made before then return false.
 */
using System;
using System.Collections.Generic;

internal sealed partial class SegmentCache {
    private CacheEntry2[] entries;
    /// <summary>
    /// Maps an offset to its slot. A recycled slot leaves null under its old offset until
    /// RemoveEmptyEntries purges it.
    /// </summary>
    private Dictionary<int, CacheEntry2> entryIndex;
    /// <summary>
    /// Volatile, so the unlocked checks see true only after the stores it guards have been
    /// assigned.
    /// </summary>
    private volatile bool initialized;
    private EncoderSettings settings;
    private Dictionary<int, WeakReference> segments;
    private object segmentLock;
    private int segmentCapacity;
    /// <summary>
    /// Ring of strong references to recently used segments; recentIndex is the next slot to
    /// overwrite.
    /// </summary>
    private object[] recentSegments;
    private int recentIndex;
    private readonly object syncRoot = new object();

    public SegmentCache(EncoderSettings settings) => 
        this.settings = settings;

    /// <summary>
    /// Double-checked locking: the second test inside the lock stops two threads from both building
    /// the stores.
    /// </summary>
    private void EnsureInitialized()
    {
        if (!this.initialized)
        {
            lock (this.syncRoot)
            {
                if (!this.initialized)
                {
                    this.entries = new CacheEntry2[this.settings.GetHeight()];
                    for (int i = 0; i < this.settings.GetHeight(); i++)
                    {
                        this.entries[i] = new CacheEntry2();
                    }
                    this.entryIndex = new Dictionary<int, CacheEntry2>();
                    this.segments = new Dictionary<int, WeakReference>();
                    this.segmentLock = new object();
                    this.segmentCapacity = this.settings.GetDepth();
                    this.recentSegments = new object[this.settings.GetChannels()];
                    this.initialized = true;
                }
            }
        }
    }

    /// <summary>
    /// If the offset is already cached, only its timestamp is refreshed. Otherwise the entry is
    /// copied into the oldest slot, and that slot's previous offset is mapped to null first so
    /// lookups for it miss.
    /// </summary>
    public void Store(CacheEntry2 entry)
    {
        this.EnsureInitialized();
        lock (this.syncRoot)
        {
            CacheEntry2 cached;
            if (this.entryIndex.TryGetValue(entry.Offset, out cached) && (cached != null))
            {
                cached.Timestamp = entry.Timestamp;
                return;
            }
            // The earliest timestamp wins, and ties keep the lower index; for example, timestamps
            // 5, 2, 2 choose slot 1.
            int index = 0;
            DateTime time = this.entries[0].Timestamp;
            for (int i = 1; i < this.settings.GetHeight(); i++)
            {
                if (this.entries[i].Timestamp < time)
                {
                    index = i;
                    time = this.entries[i].Timestamp;
                }
            }
            cached = this.entries[index];
            if (cached.Data == null)
            {
                cached.Data = new byte[this.settings.GetCeiling()];
            }
            else
            {
                this.entryIndex[cached.Offset] = null;
            }
            this.CopyEntry(entry, cached);
            this.entryIndex[cached.Offset] = cached;
            // Nulled keys are purged once the index holds more than twice the pool size, for
            // example 17 keys for 8 slots.
            if (this.entryIndex.Count > (this.settings.GetHeight() * 2))
            {
                this.RemoveEmptyEntries();
            }
        }
    }

    /// <summary>
    /// Keys are collected first because a Dictionary cannot be modified while it is being
    /// enumerated.
    /// </summary>
    private void RemoveEmptyEntries()
    {
        Dictionary<int, CacheEntry2> index = this.entryIndex;
        List<int> emptyKeys = new List<int>();
        foreach (KeyValuePair<int, CacheEntry2> pair in index)
        {
            if (pair.Value == null)
            {
                emptyKeys.Add(pair.Key);
            }
        }
        foreach (int key in emptyKeys)
        {
            index.Remove(key);
        }
    }

    /// <summary>
    /// On a hit, copies offset, length, timestamp and data into the caller's entry. That entry's
    /// Data must already hold at least GetCeiling bytes.
    /// </summary>
    public bool TryGetEntry(int offset, ref CacheEntry2 entry)
    {
        if (!this.initialized)
        {
            return false;
        }
        lock (this.syncRoot)
        {
            CacheEntry2 cached;
            if (this.entryIndex.TryGetValue(offset, out cached) && (cached != null))
            {
                this.CopyEntry(cached, entry);
                return true;
            }
        }
        return false;
    }

    private void CopyEntry(CacheEntry2 source, CacheEntry2 target)
    {
        // Stamping the source with the current UTC time makes both a store and a lookup count as a
        // use when the oldest slot is chosen.
        source.Timestamp = DateTime.UtcNow;
        target.Offset = source.Offset;
        target.Length = source.Length;
        target.Timestamp = source.Timestamp;
        Buffer.BlockCopy(source.Data, 0, target.Data, 0, this.settings.GetCeiling());
    }

    /// <summary>
    /// A live segment for the key is reassigned only when the new length exceeds its data length,
    /// so a shorter store never shrinks it. A missing or collected segment is replaced with a new
    /// one after pruning.
    /// </summary>
    public void StoreSegment(int key, byte[] data, int offset, int length, bool allowPartial)
    {
        this.EnsureInitialized();
        lock (this.segmentLock)
        {
            WeakReference target;
            CacheSegment segment;
            if (this.segments.TryGetValue(key, out target))
            {
                segment = target.Target as CacheSegment;
                if (segment != null)
                {
                    if (segment.Data.Length < length)
                    {
                        segment.Assign(data, offset, length, allowPartial);
                    }
                    this.Touch(segment);
                    return;
                }
            }
            this.PruneSegments();
            segment = new CacheSegment(data, offset, length, allowPartial);
            this.segments[key] = new WeakReference(segment);
            this.Touch(segment);
        }
    }

    /// <summary>
    /// With three slots holding A, B and C and the index at 0, touching D overwrites A and moves
    /// the index to 1. Touching B changes nothing.
    /// </summary>
    private void Touch(object segment)
    {
        for (int i = 0; i < this.recentSegments.Length; i++)
        {
            if (this.recentSegments[i] == segment)
            {
                return;
            }
        }
        this.recentSegments[this.recentIndex] = segment;
        this.recentIndex++;
        if (this.recentIndex == this.recentSegments.Length)
        {
            this.recentIndex = 0;
        }
    }

    /// <summary>
    /// Once the count reaches capacity, keeps only live references. It then sets capacity to twice
    /// the number of survivors, but at least 10; for example, 7 survivors give 14.
    /// </summary>
    private void PruneSegments()
    {
        if (this.segments.Count >= this.segmentCapacity)
        {
            Dictionary<int, WeakReference> dictionary = new Dictionary<int, WeakReference>();
            foreach (KeyValuePair<int, WeakReference> pair in this.segments)
            {
                if (pair.Value.IsAlive)
                {
                    dictionary.Add(pair.Key, pair.Value);
                }
            }
            this.segments = dictionary;
            this.segmentCapacity = Math.Max(dictionary.Count * 2, 10);
        }
    }

    /// <summary>
    /// Copies from the start of the segment into buffer at offset. A segment shorter than length
    /// succeeds only if AllowPartial is set, in which case all of its bytes are copied and copied
    /// reports that count.
    /// </summary>
    public bool TryGetSegment(int key, byte[] buffer, int offset, int length, out int copied)
    {
        CacheSegment segment;
        copied = 0;
        if (!this.initialized)
        {
            return false;
        }
        lock (this.segmentLock)
        {
            WeakReference target;
            if (!this.segments.TryGetValue(key, out target))
            {
                return false;
            }
            segment = target.Target as CacheSegment;
            if (segment == null)
            {
                return false;
            }
            int available = segment.Data.Length;
            copied = length;
            if (available < length)
            {
                if (!segment.AllowPartial)
                {
                    return false;
                }
                copied = available;
            }
            Buffer.BlockCopy(segment.Data, 0, buffer, offset, copied);
            this.Touch(segment);
            return true;
        }
    }

    private sealed partial class CacheSegment
    {
        public byte[] Data;
        public bool AllowPartial;

        public CacheSegment()
        {
        }

        public CacheSegment(byte[] data, int offset, int length, bool allowPartial)
        {
            this.Assign(data, offset, length, allowPartial);
        }
    }
}
