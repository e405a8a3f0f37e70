/*
 * Ordered list of ItemEntry2 objects that adds at the end, reads and removes by position, and
 * enumerates in insertion order; Clone builds a separate list from each entry's dwql() result.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class ItemList2 : IEnumerable<ItemEntry2>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<ItemEntry2> items;

    public ItemList2()
    {
        this.items = new List<ItemEntry2>();
    }

    internal void Add(ItemEntry2 listLevel)
    {
        this.items.Add(listLevel);
    }

    /// <summary>
    /// Read-only positional access; an index outside 0 to GetCount() - 1 makes the underlying List
    /// throw ArgumentOutOfRangeException.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [IndexerName("Item")]
    internal ItemEntry2 this[int index]
    {
        get { return this.items[index]; }
    }

    public IEnumerator<ItemEntry2> GetEnumerator()
    {
        return this.items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    internal void RemoveAt(int index)
    {
        this.items.RemoveAt(index);
    }

    internal void Clear()
    {
        this.items.Clear();
    }

    internal int GetCount()
    {
        return this.items.Count;
    }

    /// <summary>
    /// The result keeps the same order and count, and later Add, RemoveAt or Clear calls on either
    /// list leave the other unchanged.
    /// </summary>
    internal ItemList2 Clone()
    {
        ItemList2 lstTemplate = new ItemList2();
        foreach (ItemEntry2 lstLevel in this)
        {
            lstTemplate.Add(lstLevel.dwql());
        }
        return lstTemplate;
    }
}
