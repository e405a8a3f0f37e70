/// <summary>
/// String-keyed object store with Set, Get, a bool TryGet, and a KeyValueEnumerator for iterating
/// over the entries.
/// </summary>
internal interface IKeyValueStore
{
    void Set(string key, object value);
    object Get(string key);
    bool TryGet(string key, object value);
    KeyValueEnumerator GetEnumerator2();
}
