/*
 * An ICache that stores nothing. Set discards its input, every lookup misses and returns the
 * default value, and key listing returns one shared empty array. It is used through the Instance
 * singleton.
 */
using System.Collections.Generic;
using GalnoRas.Viewer.Caching;

internal sealed class NullCache : ICache
{
    public static readonly NullCache Instance = new NullCache();
    private static readonly IEnumerable<string> _emptyKeys = new string[0];

    public void Set(string key, object cachedObject)
    {
    }

    public bool TryGetValue<T>(string key, out T cachedObject)
    {
        cachedObject = default(T);
        return false;
    }

    public IEnumerable<string> GetKeys(string keyPrefix)
    {
        return _emptyKeys;
    }
}
