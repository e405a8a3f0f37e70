/*
 * Wraps a private list of PaletteRecord3 items in a record with an offset and length. The list is
 * exposed read-only through a count, an indexer and ToItemArray, which returns a new array each
 * time.
 */
using System.Collections.Generic;

/// <summary>
/// A record holding a list of items.
/// </summary>
internal sealed class ItemList : RecordBase
{
    private List<PaletteRecord3> items = new List<PaletteRecord3>();

    internal ItemList(long offset, long length)
        : base(offset, length)
    {
    }

    public int GetItemCount()
    {
        return this.items.Count;
    }

    public PaletteRecord3 this[int index]
    {
        get
        {
            // An index outside 0 to count minus 1 throws ArgumentOutOfRangeException.
            return this.items[index];
        }
    }

    public PaletteRecord3[] ToItemArray()
    {
        return this.items.ToArray();
    }
}
