/// <summary>
/// Set of strings kept as dictionary keys, with every member guarded by one private lock. AddAll
/// throws on a null key or a key already present, keeping any keys added before it. Remove ignores
/// absent keys and reports whether the set is now empty.
/// </summary>
internal sealed class LockedStringSet {
    private readonly System.Collections.Generic.Dictionary<string, bool> entries = new System.Collections.Generic.Dictionary<string, bool>();
    private readonly object syncRoot = new object();
    public LockedStringSet() {
    }
    public int Count {
        get {
            lock (syncRoot) {
                return entries.Count;
            }
        }
    }
    public void AddAll(string[] keys) {
        lock (syncRoot) {
            for (int i = 0; i < keys.Length; i++) {
                entries.Add(keys[i], false);
            }
        }
    }
    public bool Remove(string key) {
        lock (syncRoot) {
            entries.Remove(key);
            return entries.Count == 0;
        }
    }
}
