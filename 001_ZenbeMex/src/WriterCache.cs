/*
 * Hands out one CachedWriter per key, creating it on first request. A lock guards both the lazily
 * created dictionary and the lookup, so callers with equal keys get the same instance even
 * concurrently. A null key throws.
 */
using System;
using System.Collections.Generic;

internal sealed class WriterCache
{
    private Dictionary<CacheKey5, CachedWriter> writers;

    private object syncRoot = new object();

    public WriterCache()
    {
    }

    internal CachedWriter GetOrAddWriter(CacheKey5 key)
    {
        if (key == null)
        {
            throw new ArgumentNullException();
        }
        lock (this.syncRoot)
        {
            if (this.writers == null)
            {
                this.writers = new Dictionary<CacheKey5, CachedWriter>();
            }
            if (!this.writers.TryGetValue(key, out var value))
            {
                value = new CachedWriter(key);
                this.writers[key] = value;
            }
            return value;
        }
    }
}
