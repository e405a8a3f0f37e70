/*
 * Caches float vectors keyed by other float vectors, storing each value as bytes quantised to
 * 0–255 in chunks of 1024 entries. A key is packed one byte per channel into a uint, or into a
 * ulong when there are more than four channels, and a dictionary maps the packed key to a slot
 * number. A lookup checks the recent-value cache first, then the dictionary, and refreshes the
 * recent cache on a hit. Add writes to the next free slot and drops all slots and key maps once
 * the slot counter reaches maxEntries.
 */
using System;
using System.Collections.Generic;

internal sealed class ColorCache
{
    /// <summary>
    /// Last slot handed out; -1 means empty, so the first Add gets slot 0.
    /// </summary>
    private int lastIndex = -1;
    private readonly int chunkSize;
    private readonly int entrySize;
    private List<byte[]> chunks = new List<byte[]>();
    private readonly FloatArrayCache recentCache;
    private readonly int maxEntries = 300000;
    private readonly bool useLongKeys;
    private readonly Dictionary<uint, int> shortKeyIndex = new Dictionary<uint, int>();
    private readonly Dictionary<ulong, int> longKeyIndex = new Dictionary<ulong, int>();

    internal ColorCache(int channelCount, int entrySize)
    {
        this.entrySize = entrySize;
        this.recentCache = new FloatArrayCache(this.entrySize);
        // Each chunk holds 1024 entries of entrySize bytes.
        this.chunkSize = 1024 * this.entrySize;
        // With more than four channels, one byte per channel no longer fits in a uint key.
        this.useLongKeys = channelCount > 4;
        this.Reset();
    }

    private void Reset()
    {
        this.lastIndex = -1;
        this.chunks = new List<byte[]>();
        this.shortKeyIndex.Clear();
        this.longKeyIndex.Clear();
    }

    internal bool TryGet(float[] key, float[] values)
    {
        if (this.useLongKeys)
            return this.TryGetLong(key, values);

        return this.TryGetShort(key, values);
    }

    internal void Add(float[] key, float[] values)
    {
        if (this.useLongKeys)
        {
            this.AddLong(key, values);
            return;
        }
        this.AddShort(key, values);
    }

    private bool TryGetShort(float[] key, float[] values)
    {
        int index;
        uint hash = ColorCache.ComputeShortKey(key);
        if (this.recentCache.TryGetCached(hash, values))
            return true;

        int slot;
        if (shortKeyIndex.TryGetValue(hash, out slot))
        {
            byte[] chunk;
            int offset;
            this.GetSlot(slot, out chunk, out offset);
            // Stored bytes return to the 0–1 range by dividing by 255, so a stored 127 reads back
            // as about 0.498.
            for (index = 0; index < values.Length; ++index)
                values[index] = (float)chunk[offset + index] / byte.MaxValue;
            this.recentCache.StoreCache(hash, values);
            return true;
        }
        return false;
    }

    private bool TryGetLong(float[] key, float[] values)
    {
        int index;
        ulong hash = ColorCache.ComputeLongKey(key);
        if (this.recentCache.TryGetCached(hash, values))
            return true;

        int slot;
        if (longKeyIndex.TryGetValue(hash, out slot))
        {
            byte[] chunk;
            int offset;
            this.GetSlot(slot, out chunk, out offset);
            for (index = 0; index < values.Length; ++index)
                values[index] = (float)chunk[offset + index] / byte.MaxValue;
            this.recentCache.StoreCache(hash, values);
            return true;
        }
        return false;
    }

    private void AddShort(float[] key, float[] values)
    {
        uint hash = ColorCache.ComputeShortKey(key);
        // Once lastIndex reaches maxEntries, the chunks and both key maps are dropped and
        // numbering starts again at slot 0.
        if (this.lastIndex >= this.maxEntries)
            this.Reset();
        ++this.lastIndex;
        byte[] chunk;
        int offset;
        this.GetSlot(this.lastIndex, out chunk, out offset);
        // Values are truncated to bytes, so 0.5 becomes 127; each array may hold at most entrySize
        // items, or it runs past its own slot.
        for (int index = 0; index < values.Length; ++index)
            chunk[offset + index] = (byte)(values[index] * byte.MaxValue);
        // Dictionary.Add throws if the packed key is already present, so each key can be added
        // only once between resets.
        this.shortKeyIndex.Add(hash, this.lastIndex);
        this.recentCache.StoreCache(hash, values);
    }

    private void AddLong(float[] key, float[] values)
    {
        ulong hash = ColorCache.ComputeLongKey(key);
        if (this.lastIndex >= this.maxEntries)
            this.Reset();
        ++this.lastIndex;
        byte[] chunk;
        int offset;
        this.GetSlot(this.lastIndex, out chunk, out offset);
        for (int index = 0; index < values.Length; ++index)
            chunk[offset + index] = (byte)(values[index] * byte.MaxValue);
        this.longKeyIndex.Add(hash, this.lastIndex);
        this.recentCache.StoreCache(hash, values);
    }

    private void GetSlot(int slot, out byte[] chunk, out int offset)
    {
        // For entrySize 3 and slot 1500, the chunk is 4500 / 3072 = 1 and the offset is 4500 -
        // 3072 = 1428; any missing chunks are allocated first.
        int chunkIndex = slot * this.entrySize / this.chunkSize;

        while (chunkIndex >= chunks.Count)
            chunks.Add(new byte[chunkSize]);

        offset = slot * this.entrySize - this.chunkSize * chunkIndex;
        chunk = this.chunks[chunkIndex];
    }

    internal static uint ComputeShortKey(float[] key)
    {
        uint hash = 0;
        for (int index = 0; index < key.Length; ++index)
            hash += (uint)(key[index] * byte.MaxValue) << index * 8;
        return hash;
    }

    internal static ulong ComputeLongKey(float[] key)
    {
        ulong hash = 0;
        for (int index = 0; index < key.Length; ++index)
            hash += (ulong)(key[index] * byte.MaxValue) << index * 8;
        return hash;
    }
}
