/*
 * Keeps FontApplier2 items in their original order and also groups them by the key each item
 * returns from dlse. This lets the first item for a key, or its whole group, be found without a
 * scan. Items within a group keep list order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

internal sealed partial class LookupList : IEnumerable<FontApplier2>, IEnumerable
{
    public LookupList(FontApplier2 item)
    {
        // With one item, the same list object serves as both the item list and its only group.
        this.items = new List<FontApplier2>(1) { item };
        this.itemsByKey[item.dlse()] = this.items;
    }

    public LookupList(IEnumerable<FontApplier2> items)
    {
        this.items = new List<FontApplier2>(items);
        foreach (FontApplier2 item in this.items)
        {
            soa key = item.dlse();
            List<FontApplier2> group;
            // The first item with a key creates its group, and later items with that key are
            // appended.
            if (!itemsByKey.TryGetValue(key, out group))
            {
                group = new List<FontApplier2>(1);
                itemsByKey[key] = group;
            }
            group.Add(item);
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FontApplier2 this[soa key]
    {
        get
        {
            return this.FirstByKey(key);
        }
    }

    public FontApplier2 FirstByKey(soa key)
    {
        List<FontApplier2> group;
        if (itemsByKey.TryGetValue(key, out group))
        {
            // Groups are created holding an item, so index 0 exists. A missing key gives null.
            return group[0];
        }
        return null;
    }

    public int GetCount()
    {
        return this.items.Count;
    }

    public IList<FontApplier2> CopyItems()
    {
        return new List<FontApplier2>(this.items);
    }

    public IList<FontApplier2> GetGroup(soa key)
    {
        List<FontApplier2> group;
        if (itemsByKey.TryGetValue(key, out group))
        {
            // Returns a copy so that caller changes leave the group intact. A missing key gives an
            // empty list.
            return new List<FontApplier2>(group);
        }
        return new List<FontApplier2>(0);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    internal List<FontApplier2> GetItems()
    {
        // Returns the backing list itself, unlike CopyItems. Changes made through it do not update
        // the key groups.
        return this.items;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<FontApplier2> items;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Dictionary<soa, List<FontApplier2>> itemsByKey = new Dictionary<soa, List<FontApplier2>>();
}
