/*
 * Memoises GetValueType per ValueTypeProvider key. A miss calls it once and stores the result, and
 * later equal keys return the stored value.
 */
using System;
using System.Collections.Generic;

internal class ValueCache
{
    private readonly Dictionary<ValueTypeProvider, ValueType> cache;

    public ValueCache()
    {
        this.cache = new Dictionary<ValueTypeProvider, ValueType>();
    }

    public virtual ValueType GetOrCreate(ValueTypeProvider key)
    {
        ValueType result;
        // Key equality follows ValueTypeProvider's Equals and GetHashCode, and a null key makes
        // the dictionary throw.
        if (!this.cache.TryGetValue(key, out result))
        {
            result = key.GetValueType();
            this.cache.Add(key, result);
        }
        return result;
    }
}
