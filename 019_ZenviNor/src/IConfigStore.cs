/// <summary>
/// Key-value store of objects with key listing, TryGet lookup, Set and an explicit Save.
/// </summary>
internal interface IConfigStore: IVertexBuffer
{
    void Save();

    System.Collections.Generic.IEnumerable<string> ListKeys();

    bool TryGet(string key, out object value);

    void Set(string key, object value);
}
