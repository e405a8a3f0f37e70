using System.Collections;

/// <summary>
/// Table of entries keyed by an integer.
/// </summary>
internal sealed class IntKeyTable : Hashtable
{
    /// <summary>
    /// Hashtable.Add throws on a key that is already present.
    /// </summary>
    public void AddEntry(int key, Entry entry)
    {
        base.Add(key, entry);
    }

    /// <summary>
    /// Returns null when the key is missing.
    /// </summary>
    public Entry this[int key]
    {
        get
        {
            return (Entry)base[key];
        }
    }
}
