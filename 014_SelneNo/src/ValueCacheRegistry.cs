/*
 * Hands out one StructStreamAccessor per value type, cached in a concurrent map keyed by the type.
 * Reference types throw NotSupportedException. A cache miss creates an accessor, stores it with
 * TryAdd and returns it.
 */
using System;

internal static class ValueCacheRegistry
{
    private static readonly ConcurrentMap<Type, object> _builders = new ConcurrentMap<Type, object>();

    public static StructStreamAccessor<T> GetValueCache<T>()
    {
        Type type = typeof (T);
        if (!type.IsValueType)
            throw new NotSupportedException(StringDecoder.DecodeString(312913341));
        object obj;
        if (ValueCacheRegistry._builders.TryGetValue(type, out obj))
            return (StructStreamAccessor<T>) obj;
        StructStreamAccessor<T> accessor = new StructStreamAccessor<T>();
        ValueCacheRegistry._builders.TryAdd(type, accessor);
        return accessor;
    }
}
