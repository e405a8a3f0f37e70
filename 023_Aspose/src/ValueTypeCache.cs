/*
 * Returns one ItemSizer per value type, creating it on the first request and reusing the cached
 * instance afterwards; reference types are rejected with NotSupportedException.
 */
using System;

internal static class ValueTypeCache
{
    private static readonly TypeDictionary<Type, object> cache = new TypeDictionary<Type, object>();

    public static ItemSizer<T> GetOrCreate<T>()
    {
        Type type = typeof(T);
        if (!type.IsValueType)
        {
            throw new NotSupportedException(ResourceCache.Lookup(596800481));
        }

        if (cache.TryGetValue(type, out object cached))
        {
            return (ItemSizer<T>)cached;
        }

        ItemSizer<T> sizer = new ItemSizer<T>();
        cache.v(type, sizer);
        return sizer;
    }
}
