/*
 * Keeps drawing surfaces in a private List, to which every IList member forwards, along with the
 * store passed to the constructor. GetItem makes a new DocumentContainer on that store without
 * adding it to the list. Reading through an IEntityVisitor2 empties the list before ReadChildren
 * runs, so earlier items are dropped. Visiting through an IVisitor5 adds the list itself and then
 * passes the visitor to each surface that is not read-only.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// List of drawing surfaces that can be walked by visitors.
/// </summary>
internal sealed class ItemList9 : CadEntity, IList<IDrawingSurface2>
{
    #region Fields & Properties intern

    private readonly List<IDrawingSurface2> _items;

    private IStreamStore _store;

    public int Count => _items.Count;

    public bool IsReadOnly => false;

    public IDrawingSurface2 this[int index]
    {
        get => _items[index];
        set => _items[index] = value;
    }

    #endregion

    #region Constructors intern

    internal ItemList9(IStreamStore store)
    {
        _items = new List<IDrawingSurface2>();
        SetStore(store);
    }

    #endregion

    #region Methods intern

    public bool IsEnabled()
    {
        // Count cannot be negative, so this is true only for an empty list.
        return Count <= 0;
    }

    public IStreamStore GetKind()
    {
        return _store;
    }

    private void SetStore(IStreamStore store)
    {
        _store = store;
    }

    public void Accept(IEntityVisitor2 visitor)
    {
        // The list is cleared first, so any surfaces held before the read are gone whatever
        // ReadChildren does.
        _items.Clear();
        visitor.ReadChildren((CadEntity)this);
    }

    public IDrawingSurface2 GetItem()
    {
        return new DocumentContainer(GetKind());
    }

    public void Accept(IVisitor5 visitor)
    {
        visitor.Add((CadEntity)this);
        foreach (IDrawingSurface2 surface in _items)
        {
            if (surface.IsReadOnly())
                continue;

            surface.Add(visitor);
        }
    }

    public IEnumerator<IDrawingSurface2> GetEnumerator()
    {
        return _items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Add(IDrawingSurface2 item)
    {
        _items.Add(item);
    }

    public void Clear()
    {
        _items.Clear();
    }

    public bool Contains(IDrawingSurface2 item)
    {
        return _items.Contains(item);
    }

    public void CopyTo(IDrawingSurface2[] array, int arrayIndex)
    {
        _items.CopyTo(array, arrayIndex);
    }

    /// <summary>
    /// Removes only the first match under default equality, and returns false when the item is
    /// absent.
    /// </summary>
    public bool Remove(IDrawingSurface2 item)
    {
        return _items.Remove(item);
    }

    public int IndexOf(IDrawingSurface2 item)
    {
        return _items.IndexOf(item);
    }

    public void Insert(int index, IDrawingSurface2 item)
    {
        _items.Insert(index, item);
    }

    public void RemoveAt(int index)
    {
        _items.RemoveAt(index);
    }

    #endregion
}
