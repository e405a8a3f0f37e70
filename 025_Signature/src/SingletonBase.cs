/*
 * Hands out one instance per type T, created with new T() on first request and kept in the
 * registry under typeof(T), with lookups and removals done under the shared lock. Dispose on any
 * instance drops the entry for T, so the next Instance call creates a new object.
 */
using System;

/// <summary>
/// Provides one shared instance per type from the service registry.
/// </summary>
internal abstract class SingletonBase<T> : ServiceRegistryBase, IDisposable where T : class, new()
{
    protected SingletonBase()
    {
    }

    public static T Instance()
    {
        object instance;
        lock (SyncLock())
        {
            if (!Registry().TryGetValue(typeof(T), out instance))
            {
                instance = new T();
                Registry().Add(typeof(T), instance);
            }
        }
        return (T)instance;
    }

    public void Dispose()
    {
        lock (SyncLock())
        {
            if (Registry().ContainsKey(typeof(T)))
            {
                Registry().Remove(typeof(T));
            }
        }
    }
}
