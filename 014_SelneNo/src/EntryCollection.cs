/*
 * Exposes the entry items of a named record, which has an offset and a data length, by position,
 * as a count or as an array, along with its parent index table.
 */
using System.Collections.Generic;

internal sealed class EntryCollection : NamedRecord
{
    private IndexTable3 _parent;
    private List<EntryItem> _items = new List<EntryItem>();

    internal EntryCollection(long offset, int dataLength) : base(offset, dataLength)
    {
    }

    public IndexTable3 GetParent()
    {
        return _parent;
    }

    public int GetCount()
    {
        return _items.Count;
    }

    public EntryItem this[int styleIndex]
    {
        get
        {
            // An index outside 0 to GetCount() - 1 throws ArgumentOutOfRangeException from the
            // list.
            return _items[styleIndex];
        }
    }

    public EntryItem[] ToArray()
    {
        // The array is a copy, so changing it leaves the collection untouched.
        return _items.ToArray();
    }

    internal override string GetTypeName()
    {
        return StringDecoder.DecodeString(312505840);
    }
}
