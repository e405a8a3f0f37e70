/*
 * Holds a list of IndexTable2 entries for a record at a given file offset and exposes its count,
 * indexed access and a copied array of the entries.
 */
using System.Collections.Generic;

internal sealed class ComponentList : BinaryRecord
{
    private List<IndexTable2> items = new List<IndexTable2>();

    internal ComponentList(long offset)
        : base(offset)
    {
    }

    public int GetCount()
    {
        return items.Count;
    }

    public IndexTable2 this[int index]
    {
        get { return items[index]; }
    }

    public IndexTable2[] ToArray()
    {
        return items.ToArray();
    }
}
