/*
 * Holds a typed list of DrawOptions for the ChartItem given at construction, stored in
 * CollectionBase's InnerList. New items are created with this collection as their argument, either
 * copied from another collection or padded in by EnsureItem. InsertSorted keeps the list ordered
 * by adkr(), and puts an item whose adjf() is false ahead of flagged items with the same key.
 */
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class ItemCollection15 : CollectionBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [TrackedAttribute]
    private ChartItem parent;

    internal ItemCollection15(ChartItem parent)
    {
        this.parent = parent;
    }

    internal void AppendFrom(ItemCollection15 source, CopyContext context)
    {
        // Each source item gets a fresh DrawOptions bound to this collection, which adis then
        // fills from the source item using the copy context.
        for (int i = 0; i < source.Count; i++)
        {
            DrawOptions item = new DrawOptions(this);
            item.adis(source[i], context);
            InnerList.Add(item);
        }
    }

    internal ChartItem GetSource()
    {
        return parent;
    }

    [IndexerName("Item")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public DrawOptions this[int index]
    {
        get
        {
            return ((DrawOptions)(InnerList[index]));
        }
    }

    internal DrawOptions EnsureItem(int index)
    {
        // Pads with default items up to and including index, so the indexer below stays in range;
        // e.g. Count 2 and index 4 appends items 2, 3 and 4.
        if (index >= Count)
        {
            for (int i = Count; i <= index; i++)
            {
                DrawOptions item = new DrawOptions(this);
                InnerList.Add(item);
            }
        }
        return this[index];
    }

    internal int InsertSorted(DrawOptions item)
    {
        for (int i = 0; i < InnerList.Count; i++)
        {
            DrawOptions current = ((DrawOptions)(InnerList[i]));
            // Goes before the first item with a larger key, or with an equal key when the new item
            // is unflagged and the current one is flagged. Other ties fall through, so earlier
            // items with the same key stay first, and the returned value is the item's new index.
            if (item.adkr() < current.adkr() || item.adkr() == current.adkr() && !item.adjf() && current.adjf())
            {
                InnerList.Insert(i, item);
                return i;
            }
        }
        InnerList.Add(item);
        return Count - 1;
    }

    internal int Append(DrawOptions item)
    {
        InnerList.Add(item);
        return Count - 1;
    }

    internal void InsertAt(int index, DrawOptions item)
    {
        InnerList.Insert(index, item);
    }

    internal bool AnyActive()
    {
        foreach (DrawOptions item in this)
        {
            if (item.adjf())
            {
                return true;
            }
        }
        return false;
    }

    internal DrawOptions FindLastWithFlag(bool flag)
    {
        // Returns the first item in list order whose adjf() equals flag, or null when none
        // matches.
        foreach (DrawOptions item in this)
        {
            if (item.adjf() != flag)
            {
                continue;
            }
            return item;
        }
        return null;
    }

    internal void RemoveItem(DrawOptions item)
    {
        InnerList.Remove(item);
    }

    internal ItemCollection15 CloneWithSource(bool flag)
    {
        ItemCollection15 copy = new ItemCollection15(parent);
        return copy;
    }
}
