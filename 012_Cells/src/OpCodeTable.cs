/*
 * Maps a contiguous block of indices to names and back: GetNameAt subtracts the base index, and
 * the indexer looks the name up in a hashtable.
 */
using System.Collections;

internal sealed class OpCodeTable
{
    private int baseIndex;

    internal string[] Names;

    private Hashtable indexByName;

    public OpCodeTable(int start, string[] names)
    {
        this.baseIndex = start;
        this.Names = names;
        this.indexByName = new Hashtable(names.Length);
        for (int i = 0; i < names.Length; i++)
        {
            // Hashtable.Add throws on a duplicate, so names must be unique; with start 10 and
            // three names the indices are 10 to 12.
            this.indexByName.Add(names[i], i + start);
        }
    }

    public string GetNameAt(int index)
    {
        return this.Names[index - this.baseIndex];
    }

    public int GetBaseIndex()
    {
        return this.baseIndex;
    }

    public int GetLastIndex()
    {
        return this.baseIndex + this.Names.Length - 1;
    }

    public bool ContainsName(string key)
    {
        return this.indexByName.Contains(key);
    }

    [System.Runtime.CompilerServices.IndexerName("cdhu")]
    public int this[string key]
    {
        get
        {
            // A missing key returns null and the unboxing cast throws, so check ContainsName
            // first.
            return (int)this.indexByName[key];
        }
    }
}
