/*
 * Maps string keys to integers using a non-generic Hashtable. The indexer setter adds or
 * overwrites, whereas Add throws on a duplicate key. Reading a missing key unboxes null and
 * throws.
 */
using System.Collections;
using System.Runtime.CompilerServices;

internal sealed class NamedIntTable
{
    private Hashtable entries;

    internal NamedIntTable()
    {
        entries = new Hashtable();
    }

    [IndexerName("Item")]
    public int this[string key]
    {
        set
        {
            entries[key] = value;
        }
        get
        {
            return (int)entries[key];
        }
    }

    public int GetCount()
    {
        return entries.Count;
    }

    public ICollection GetKeys()
    {
        return entries.Keys;
    }

    public void Add(string key, int value)
    {
        entries.Add(key, value);
    }

    public bool ContainsKey(string key)
    {
        return entries.ContainsKey(key);
    }
}
