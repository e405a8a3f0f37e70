/*
 * Wraps a List of CadEntity as a full IList and also serves as an ITextRunCollection over the same
 * items. The IStreamStore given at construction is returned by GetFirstRun and is wrapped in a new
 * ItemList9 by each GetLastRun call. One AddRun overload empties the list and lets a visitor
 * refill it through ReadChildren, and the other sends a visitor only to items whose IsEnabled
 * returns false. ToRunArray flattens the surfaces of every item into one array.
 */
using System;
using System.Collections.Generic;
internal sealed class EntityCollection3 : ITextRunCollection, IList<CadEntity>, ICollection<CadEntity>, IEnumerable<CadEntity>, System.Collections.IEnumerable
{
    private readonly List<CadEntity> items;

    private IStreamStore store;

    internal EntityCollection3(IStreamStore value)
    {
        items = new List<CadEntity>();
        SetStore(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool HasRuns()
    {
        // Returns true exactly when no items are held, so an empty collection reports true.
        return Count <= 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public IStreamStore GetFirstRun()
    {
        return store;
    }

    private void SetStore(IStreamStore value)
    {
        store = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public IDrawingSurface2[] ToRunArray()
    {
        List<IDrawingSurface2> surfaces = new List<IDrawingSurface2>();
        foreach (CadEntity item in items)
        {
            // Each item is cast to IEnumerable<IDrawingSurface2>, and an item that does not
            // implement it throws InvalidCastException.
            surfaces.AddRange((IEnumerable<IDrawingSurface2>)item);
        }

        return surfaces.ToArray();
    }

    public int Count
    {
        get
        {
            return items.Count;
        }
    }

    public bool IsReadOnly => false;

    public CadEntity this[int index]
    {
        get
        {
            return items[index];
        }
        set
        {
            items[index] = value;
        }
    }

    public void AddRun(IEntityVisitor2 visitor)
    {
        // Clearing first makes the visitor's additions replace the contents rather than extend
        // them.
        items.Clear();
        visitor.ReadChildren((ITextRunCollection)this);
    }

    public CadEntity GetLastRun()
    {
        // Builds a new wrapper on each call, never one of the stored items.
        return new ItemList9(GetFirstRun());
    }

    public void AddRun(IVisitor5 visitor)
    {
        foreach (CadEntity item in items)
        {
            if (!item.IsEnabled())
                item.Accept(visitor);
        }
    }

    public IEnumerator<CadEntity> GetEnumerator()
    {
        return (IEnumerator<CadEntity>)items.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Add(CadEntity item)
    {
        items.Add(item);
    }

    public void Clear()
    {
        items.Clear();
    }

    public bool Contains(CadEntity item)
    {
        return items.Contains(item);
    }

    public void CopyTo(CadEntity[] array, int arrayIndex)
    {
        items.CopyTo(array, arrayIndex);
    }

    public bool Remove(CadEntity item)
    {
        return items.Remove(item);
    }

    public int IndexOf(CadEntity item)
    {
        return items.IndexOf(item);
    }

    public void Insert(int index, CadEntity item)
    {
        items.Insert(index, item);
    }

    public void RemoveAt(int index)
    {
        items.RemoveAt(index);
    }
}
