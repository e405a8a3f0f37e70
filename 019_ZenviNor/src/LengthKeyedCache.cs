/*
 * Stores values under array keys by first bucketing on key length, with one oqk per length created
 * on the first Add of that length, and looks keys up only in the bucket for their length. Add
 * ignores null or empty keys. Find returns default for those keys and for any length with no
 * bucket.
 */
using System.Collections.Generic;

internal sealed class LengthKeyedCache<TKey, TValue>
{
    private Dictionary<int, oqk<TKey, TValue>> buckets;

    internal LengthKeyedCache()
    {
        this.buckets = new Dictionary<int, oqk<TKey, TValue>>();
    }

    internal void Add(TKey[] key, TValue value)
    {
        if (key == null || key.Length == 0)
        {
            return;
        }
        if (!this.buckets.TryGetValue(key.Length, out oqk<TKey, TValue> bucket))
        {
            bucket = new oqk<TKey, TValue>(0);
            this.buckets.Add(key.Length, bucket);
        }
        bucket.Set(key, value);
    }

    internal TValue Find(TKey[] key)
    {
        if (key == null || key.Length == 0)
        {
            return default(TValue);
        }
        if (!this.buckets.TryGetValue(key.Length, out oqk<TKey, TValue> bucket))
        {
            return default(TValue);
        }
        return bucket.Get(key);
    }

    internal void Clear()
    {
        if (this.buckets == null)
        {
            return;
        }
        this.buckets.Clear();
    }
}
