/*
 * Maps integer keys to ByteSlice values in a Hashtable; AddEntry throws ArgumentException when the
 * key is already present.
 */
using System.Collections;

internal sealed class EntryTable : Hashtable
{
    public EntryTable()
    {
    }

    public void AddEntry(int d, ByteSlice v)
    {
        Add(d, v);
    }

    public ByteSlice this[int d]
    {
        get
        {
            return (ByteSlice)base[d];
        }
    }
}
