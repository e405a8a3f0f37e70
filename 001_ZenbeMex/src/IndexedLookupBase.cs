using System.Collections.Generic;

/// <summary>
/// Base for lookups that map strings to indexes.
/// </summary>
internal abstract class IndexedLookupBase
{
    public IndexedLookupBase()
    {
        indexes = new Dictionary<string, int>();
    }

    public abstract void Seek(int index);

    public int GetIndex(string str)
    {
        // An unknown string throws KeyNotFoundException; there is no fallback index.
        return indexes[str];
    }

    protected Dictionary<string, int> indexes;

    protected int position;
}
