/// <summary>
/// Int-keyed object store offering get, remove, contains, set and clear.
/// </summary>
internal interface IKeyedStore
{
    object Get(int key);

    object Remove(int key);

    object Contains(int key);

    void Set(int key, object value);

    void Clear(int key);
}
