/*
 * Caches one factory result per key. Reads look up the current dictionary without locking, while
 * additions copy the dictionary under a lock and swap the reference, so a dictionary is never
 * changed once readers can see it. The factory runs outside the lock, so concurrent misses can
 * call it more than once for a key, and the first stored value is the one every caller gets.
 */
using System;
using System.Collections.Generic;

internal sealed class LazyValueCache<TKey, TValue>
{
    private Dictionary<TKey, TValue> values;
    private readonly Func<TKey, TValue> factory;
    private readonly object syncRoot = new object();
    public LazyValueCache(Func<TKey, TValue> a)
    {
        ArgumentGuard2.ThrowIfNull(a, ResourceStrings2.GetString(-922958818));
        factory = a;
        values = new Dictionary<TKey, TValue>();
    }
    public TValue Get(TKey a)
    {
        if (values.TryGetValue(a, out var b))
        {
            return b;
        }

        return AddValue(a);
    }
    private TValue AddValue(TKey a)
    {
        var b = factory.Invoke(a);

        lock (syncRoot)
        {
            if (values == null)
            {
                values = new Dictionary<TKey, TValue>();
                values[a] = b;
                return b;
            }

            if (values.TryGetValue(a, out var existing))
                return existing; // another thread beat us; discard our computed value

            // Copy-on-write keeps lock-free readers off a dictionary that is being modified.
            var dictionary = new Dictionary<TKey, TValue>(values);
            dictionary[a] = b;
            values = dictionary;
            return b;
        }
    }
}
