/// <summary>
/// Cache that keeps nothing: Set discards its input, every lookup misses with a default value, and
/// GetKeys returns one shared empty array whatever the filter.
/// </summary>
internal sealed class NullCache : GalnoRas.Viewer.Caching.ICache {
    private NullCache() {
    }
    public static readonly NullCache Instance = new NullCache();
    private static readonly System.Collections.Generic.IEnumerable<string> emptyKeys = new string[0];
    public void Set(string key, object value) {
    }
    public bool TryGetValue<T>(string key, out T value) {
        value = default(T);
        return false;
    }
    public System.Collections.Generic.IEnumerable<string> GetKeys(string filter) {
        return emptyKeys;
    }
}
