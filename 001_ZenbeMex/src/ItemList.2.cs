using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A collection of items.
/// </summary>
internal sealed class ItemList : IEnumerable<Item>
{
    public ItemList()
    {
        mList = new List<Item>();
    }

    /// <summary>
    /// No null or duplicate check; any value passed is appended.
    /// </summary>
    internal void Add(Item point)
    {
        mList.Add(point);
    }

    /// <summary>
    /// Create a deep copy of this collection.
    /// </summary>
    internal ItemList Clone()
    {
        ItemList e = new ItemList();

        // Items are copied in list order, so the clone enumerates in the same sequence as this
        // list.
        foreach (Item point in mList)
        {
            e.Add(point.ytl());
        }

        return e;
    }

    IEnumerator<Item> IEnumerable<Item>.GetEnumerator()
    {
        return mList.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return mList.GetEnumerator();
    }

    private readonly List<Item> mList;
}
