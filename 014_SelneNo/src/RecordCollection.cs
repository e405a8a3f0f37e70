/*
 * Holds a header table, a trailer table and a list of palette item lists, and exposes them
 * read-only through getters, an indexer and a count.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;

internal sealed class RecordCollection : NamedRecord
{
    private IndexTable3 header;

    private LookupTable3 trailer;

    private List<ItemList<PaletteData>> items;

    public IndexTable3 GetHeader()
    {
        return this.header;
    }

    public LookupTable3 GetTrailer()
    {
        return this.trailer;
    }

    public int GetCount()
    {
        return this.items.Count;
    }

    public ItemList<PaletteData> this[int index]
    {
        get
        {
            return this.items[index];
        }
    }

    public ItemList<PaletteData>[] GetItems()
    {
        // Returns a new array, so changing it leaves the stored list unchanged.
        return this.items.ToArray();
    }

    [SpecialName]
    internal override string __nd0c16804cceaaf90fd091a74()
    {
        return StringDecoder.DecodeString(312505813);
    }
}
