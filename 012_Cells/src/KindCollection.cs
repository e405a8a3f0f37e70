/*
 * Keeps KindBase items, each reporting a ShapeKind3, and offers several ways to add them with
 * different duplicate rules. Add and CreateAndAdd append without checking for an existing item of
 * the same kind. AddByName removes the first item of the same kind before appending. SetDefault
 * replaces such an item in place. Find and SetDefault act on the first item of a kind, so earlier
 * entries win when duplicates exist.
 */
using System.Collections;

internal sealed class KindCollection : CollectionBase
{
    [System.Runtime.CompilerServices.IndexerName("Element")]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public KindBase this[int index]
    {
        get
        {
            return (KindBase)InnerList[index];
        }
    }

    /// <summary>
    /// Returns the first item whose kind matches, or null when none does.
    /// </summary>
    internal KindBase Find(ShapeKind3 kind)
    {
        foreach (KindBase item in InnerList)
        {
            if (item.GetKind() == kind)
            {
                return item;
            }
        }

        return null;
    }

    internal int Add(KindBase item)
    {
        InnerList.Add(item);
        return InnerList.Count - 1;
    }

    /// <summary>
    /// Names are compared exactly and case-sensitively. An unknown name returns null and leaves the
    /// list untouched. For a known name, the old item of that kind is removed and the new one goes
    /// to the end, so its position can change.
    /// </summary>
    internal KindBase AddByName(string name)
    {
        KindBase item;
        if (name == "Left")
        {
            item = new ElementKindNode();
        }
        else if (name == "Top")
        {
            item = new KindProvider();
        }
        else if (name == "Right")
        {
            item = new KindProvider3();
        }
        else if (name == "Bottom")
        {
            item = new KindProvider2();
        }
        else
        {
            item = null;
        }

        if (item != null)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].GetKind() == item.GetKind())
                {
                    RemoveAt(i);
                    break;
                }
            }

            InnerList.Add(item);
        }

        return item;
    }

    /// <summary>
    /// Appends through CreateAndAdd, so an item of this kind may already be present.
    /// </summary>
    internal KindBase AddWithName(ShapeKind3 kind, string name)
    {
        KindBase item = CreateAndAdd(kind);
        item.ElementName = name;
        return item;
    }

    internal KindBase CreateAndAdd(ShapeKind3 kind)
    {
        KindBase item;
        switch (kind)
        {
            case ShapeKind3.Left:
                item = new ElementKindNode();
                break;
            case ShapeKind3.Top:
                item = new KindProvider();
                break;
            case ShapeKind3.Right:
                item = new KindProvider3();
                break;
            case ShapeKind3.Bottom:
                item = new KindProvider2();
                break;
            default:
                item = null;
                break;
        }

        if (item != null)
        {
            InnerList.Add(item);
        }

        return item;
    }

    /// <summary>
    /// Leaves exactly two items, Right then Top, both carrying the given name.
    /// </summary>
    internal void Reset(string name)
    {
        Clear();
        AddWithName(ShapeKind3.Right, name);
        AddWithName(ShapeKind3.Top, name);
    }

    /// <summary>
    /// Unlike AddByName, the replacement keeps the old item's index. A new item is appended only
    /// when no item of that kind exists.
    /// </summary>
    internal void SetDefault(ShapeKind3 kind, string name)
    {
        KindBase item = KindBase.CreateWithDefaults(kind, name);
        for (int i = 0; i < Count; i++)
        {
            if (this[i].GetKind() == kind)
            {
                InnerList[i] = item;
                return;
            }
        }

        InnerList.Add(item);
    }

    /// <summary>
    /// Appends to the current contents without clearing them. Items whose kind CreateAndAdd cannot
    /// build are skipped. Each new item copies its state from the source item through
    /// KindBase.CopyFrom.
    /// </summary>
    internal void CopyFrom(KindCollection source)
    {
        foreach (KindBase item in source)
        {
            KindBase copy = CreateAndAdd(item.GetKind());
            if (copy == null)
            {
                continue;
            }

            copy.CopyFrom(item);
        }
    }
}
