/*
 * Holds DwgObjectReader items both in a list, which sets enumeration order, and in a dictionary
 * keyed by GetHandle2, which allows lookup. Each mutator updates both together and clears the
 * cached handle array, which GetHandles rebuilds when next asked. The view exists only after
 * InitializeView is called.
 */
using System.Collections;
using System.Collections.Generic;

#pragma warning disable 1591

internal sealed class EntityCollection : IEnumerable<DwgObjectReader>, IEnumerable
{
    private List<DwgObjectReader> items;

    private Dictionary<long, DwgObjectReader> itemsByHandle;

    private CollectionView view;

    private int[] handles;

    public EntityCollection()
    {
        items = new List<DwgObjectReader>();
        itemsByHandle = new Dictionary<long, DwgObjectReader>();
    }

    /// <summary>
    /// A shallow copy: the same reader objects go into new containers, while the cached handles and
    /// the view are not carried over.
    /// </summary>
    public EntityCollection Clone()
    {
        EntityCollection copy = new EntityCollection();
        foreach (DwgObjectReader item in items)
        {
            copy.items.Add(item);
        }
        foreach (KeyValuePair<long, DwgObjectReader> item2 in itemsByHandle)
        {
            copy.itemsByHandle.Add(item2.Key, item2.Value);
        }
        return copy;
    }

    /// <summary>
    /// Replacing an item with an existing handle removes the old one from the list and appends the
    /// new one, so it moves to the end of the enumeration order.
    /// </summary>
    public void AddOrReplace(DwgObjectReader item)
    {
        long handle = item.GetHandle2();
        if (itemsByHandle.ContainsKey(handle))
        {
            items.Remove(itemsByHandle[handle]);
            items.Add(item);
            itemsByHandle[handle] = item;
        }
        else
        {
            items.Add(item);
            itemsByHandle.Add(item.GetHandle2(), item);
        }
        // Any change clears the cache, so GetHandles rebuilds it.
        handles = null;
    }

    public void AddRange(IEnumerable<DwgObjectReader> records)
    {
        DwgObjectReader objectRecord = null;
        foreach (DwgObjectReader item in records)
        {
            objectRecord = item;
            AddOrReplace(objectRecord);
        }
    }

    public void Remove(long handle)
    {
        if (itemsByHandle.ContainsKey(handle))
        {
            items.Remove(itemsByHandle[handle]);
            itemsByHandle.Remove(handle);
            handles = null;
        }
    }

    public DwgObjectReader FindByHandle(long handle)
    {
        DwgObjectReader result = null;
        if (itemsByHandle.ContainsKey(handle))
        {
            result = itemsByHandle[handle];
        }
        return result;
    }

    /// <summary>
    /// Rebuilds the array only after a change. Each long key is cast to int, which keeps only its
    /// low 32 bits. Callers share the returned array.
    /// </summary>
    public int[] GetHandles()
    {
        if (handles == null)
        {
            handles = new int[itemsByHandle.Keys.Count];
            int index = 0;
            foreach (long key in itemsByHandle.Keys)
            {
                int value = (int)key;
                handles[index++] = value;
            }
        }
        return handles;
    }

    public void InitializeView()
    {
        view = new CollectionView(this);
    }

    public CollectionView GetView()
    {
        return view;
    }

    public IEnumerator<DwgObjectReader> GetEnumerator()
    {
        return items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return items.GetEnumerator();
    }
}
