using System.Collections;

/// <summary>
/// Index helper class.
/// </summary>
internal sealed class IntMap
{
    private Hashtable items;

    internal IntMap()
    {
        items = new Hashtable();
    }

    /// <summary>
    /// Gets or sets value with specified key.
    /// </summary>
    public int this[string key]
    {
        // Reading a missing key unboxes null and throws, so check ContainsKey first.
        get { return (int)items[key]; }

        set { items[key] = value; }
    }

    /// <summary>
    /// Gets count.
    /// </summary>
    public int GetCount()
    {
        return items.Count;
    }

    /// <summary>
    /// Gets keys.
    /// </summary>
    public ICollection GetKeys()
    {
        return items.Keys;
    }

    /// <summary>
    /// Add item with key.
    /// </summary>
    /// <param name="key">key</param>
    /// <param name="value">value</param>
    public void Add(string key, int value)
    {
        // Add throws on a duplicate key, whereas the indexer setter overwrites the existing value.
        items.Add(key, value);
    }

    /// <summary>
    /// Check define key.
    /// </summary>
    public bool ContainsKey(string key)
    {
        return items.ContainsKey(key);
    }
}
