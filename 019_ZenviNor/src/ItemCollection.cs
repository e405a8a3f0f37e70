/*
 * Wraps a List of EntityItem and locks on that list in each member that reads or changes it.
 * Enumeration and the visitor pass in Add6 copy the list under the lock and then work on the copy.
 * Other threads can then add or remove items meanwhile without breaking the loop or waiting on
 * visitor callbacks. Add drops null items, while Insert and the indexer setter store whatever they
 * are given.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class ItemCollection : IEntityList, IList<EntityItem>, ICollection<EntityItem>, IEnumerable<EntityItem>, IEnumerable
{
    /// <summary>
    /// Also serves as the lock object; all access to it goes through lock (items).
    /// </summary>
    private readonly List<EntityItem> items;

    public bool IsReadOnly3()
    {
        // True only when the list is empty; Count takes the lock.
        return Count == 0;
    }

    public int Count
    {
        get
        {
            lock (items)
            {
                return items.Count;
            }
        }
    }

    public bool IsReadOnly => false;

    public EntityItem this[int index]
    {
        get
        {
            lock (items)
            {
                if (index < 0 || index >= items.Count)
                {
                    throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923392176));
                }

                return items[index];
            }
        }

        set
        {
            lock (items)
            {
                if (index < 0 || index >= items.Count)
                {
                    throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923392219));
                }

                items[index] = value;
            }
        }
    }

    internal ItemCollection()
    {
        items = new List<EntityItem>();
    }

    public void Add7(IVisitor2 handler)
    {
        handler.Visit(this);
    }

    public EntityItem First()
    {
        // Builds a new SyncItemList on each call; the stored items are not consulted.
        SyncItemList syncItemList = new SyncItemList();
        return syncItemList;
    }

    public void Add6(IEntityVisitor3 visitor)
    {
        EntityItem[] array;
        // The copy is taken under the lock, but visitors run after it is released, so a visitor
        // may itself change this collection.
        lock (items)
        {
            array = items.ToArray();
        }

        EntityItem[] array2 = array;
        foreach (EntityItem item in array2)
        {
            // Only items whose IsEnabled returns false are passed to the visitor.
            if (!item.IsEnabled())
            {
                item.Accept(visitor);
            }
        }
    }

    public IEnumerator<EntityItem> GetEnumerator()
    {
        List<EntityItem> list;
        lock (items)
        {
            // Copies under the lock, so the returned enumerator sees the list as it was at this
            // call and later changes cannot invalidate it.
            list = new List<EntityItem>(items);
        }

        return list.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Add(EntityItem item)
    {
        if (item == null)
        {
            // Null is ignored silently rather than stored.
            return;
        }

        lock (items)
        {
            items.Add(item);
        }
    }

    public void Clear()
    {
        lock (items)
        {
            items.Clear();
        }
    }

    public bool Contains(EntityItem item)
    {
        lock (items)
        {
            return items.Contains(item);
        }
    }

    public void CopyTo(EntityItem[] array, int arrayIndex)
    {
        lock (items)
        {
            items.CopyTo(array, arrayIndex);
        }
    }

    public bool Remove(EntityItem item)
    {
        lock (items)
        {
            return items.Remove(item);
        }
    }

    public int IndexOf(EntityItem item)
    {
        lock (items)
        {
            return items.IndexOf(item);
        }
    }

    public void Insert(int index, EntityItem item)
    {
        lock (items)
        {
            items.Insert(index, item);
        }
    }

    public void RemoveAt(int index)
    {
        lock (items)
        {
            items.RemoveAt(index);
        }
    }
}
