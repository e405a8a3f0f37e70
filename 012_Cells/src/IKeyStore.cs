/// <summary>
/// Contract that lists string keys, counts and clears entries, fetches by name and tests for
/// emptiness.
/// </summary>
internal interface IKeyStore
{
    string[] GetKeys();

    int GetCount();

    void Clear();

    object GetValue(string name);

    bool IsEmpty();
}
