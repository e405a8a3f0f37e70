using System;

/// <summary>
/// Hands out a single BufferCache for each CacheKey, creating it on first request. The dictionary
/// is made lazily, and lookup and insert run under one lock, so callers asking with the same key
/// get the same instance.
/// </summary>
internal sealed class EntryCache
{
    private object syncRoot = new object();
    private System.Collections.Generic.Dictionary<CacheKey, BufferCache> entries;
    public EntryCache() { }

    internal BufferCache GetEntry(CacheKey key)
    {
        // A null key throws before the lock is taken.
        if (key == null)
            throw new ArgumentNullException();
        lock (syncRoot)
        {
            if (entries == null)
                entries = new System.Collections.Generic.Dictionary<CacheKey, BufferCache>();
            BufferCache entry;
            if (!entries.TryGetValue(key, out entry))
            {
                entry = new BufferCache(key);
                entries[key] = entry;
            }
            return entry;
        }
    }
}
