using System;

/// <summary>
/// Thread-safe registry of <see cref="CacheEntry{T}"/> instances for value types.
/// </summary>
internal static class CacheEntryRegistry
{
    // Dedicated thread-safe collection
    private static readonly SyncDictionary<Type, object> Entries = new SyncDictionary<Type, object>();

    /// <summary>
    /// Gets the <see cref="CacheEntry{T}"/> of a value <see cref="Type"/>.
    /// </summary>
    public static CacheEntry<T> GetOrCreate<T>()
    {
        Type type = typeof(T);
        if (!type.IsValueType)
        {
            throw new NotSupportedException(ResourceStrings.GetString(-1405832742));
        }

        // Return type from collection instead of creating a new one.
        object cachedItem;
        if (Entries.TryGetValue(type, out cachedItem))
        {
            return (CacheEntry<T>)cachedItem;
        }

        // Create and register new item
        CacheEntry<T> instance = new CacheEntry<T>();
        // If another thread adds an entry first, this add fails. That caller then gets its own
        // unregistered instance, while later calls get the registered one.
        Entries.TryAdd(type, instance);
        return instance;
    }
}
