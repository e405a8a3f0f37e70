/*
 * Keeps one StructStreamAccessor per value type in a shared SyncDictionary and rejects reference
 * types with NotSupportedException.
 */
using System;

internal static class ValueTypeCache
{
    private static readonly SyncDictionary<Type, object> Cache = new SyncDictionary<Type, object>();

    public static StructStreamAccessor<T> GetOrCreate<T>()
    {
        Type type = typeof(T);
        if (!type.IsValueType)
            throw new NotSupportedException(ResourceStrings2.GetString(-923744116));

        object cached;
        // A cached accessor is reused, so later calls for the same T return it instead of a new
        // one.
        if (Cache.TryGetValue(type, out cached))
            return (StructStreamAccessor<T>)cached;

        var accessor = new StructStreamAccessor<T>();
        Cache.TryAdd(type, accessor);
        return accessor;
    }
}
