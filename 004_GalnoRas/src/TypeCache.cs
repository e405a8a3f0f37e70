/*
 * Keeps at most one shared T per type in a common dictionary, creating it on first request. Every
 * read and write happens under a lock on the shared object. Dispose removes the entry for T
 * whatever the instance it is called on, so the next GetOrCreate builds a new T.
 */
using System;
using System.Collections.Generic;

internal abstract class TypeCache<T> : TypeCacheHolder, IDisposable where T : class, new() {
    public static T GetOrCreate() {
        object syncRoot = TypeCacheHolder.GetSharedInstance();
        lock (syncRoot) {
            if (!TypeCacheHolder.GetTypeCache().TryGetValue(typeof(T), out object value))
                TypeCacheHolder.GetTypeCache().Add(typeof(T), value = new T());
            return (T)value;
        }
    }

    public void Dispose() {
        object syncRoot = TypeCacheHolder.GetSharedInstance();
        lock (syncRoot) {
            if (TypeCacheHolder.GetTypeCache().ContainsKey(typeof(T)))
                TypeCacheHolder.GetTypeCache().Remove(typeof(T));
        }
    }
}
