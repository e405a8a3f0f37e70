/*
 * A list of document containers that also carries the stream store passed in at construction. The
 * list operations delegate to an internal List, so an out-of-range index throws just as it does on
 * List. Register(IVisitor2) empties the list before visiting. Register(IEntityVisitor3) visits the
 * collection first and then each item that is not yet loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

internal class ElementCollection : IFontFaceList, System.Collections.Generic.IList<IDocumentContainer>, System.Collections.Generic.ICollection<IDocumentContainer>, System.Collections.Generic.IEnumerable<IDocumentContainer>, System.Collections.IEnumerable
{
    private readonly System.Collections.Generic.List<IDocumentContainer> items;
    private IStreamStore cursor;

    internal ElementCollection(IStreamStore prehistoricFileData)
    {
        items = new System.Collections.Generic.List<IDocumentContainer>();
        SetCursor(prehistoricFileData);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsReadOnly2()
    {
        return Count <= 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public IStreamStore GetCursor()
    {
        var me = this;
        return me.cursor;
    }

    private void SetCursor(IStreamStore value)
    {
        cursor = value;
    }

    public int Count
    {
        get
        {
            var me = this;
            return me.items.Count;
        }
    }

    public bool IsReadOnly => false;

    public IDocumentContainer this[int index]
    {
        get
        {
            var me = this;
            return me.items[index];
        }
        set
        {
            var me = this;
            me.items[index] = value;
        }
    }

    /// <summary>
    /// The items are cleared first, so after the visit the list holds only what was added during
    /// the visit.
    /// </summary>
    public void Register(IVisitor2 visitor)
    {
        var me = this;
        me.items.Clear();
        visitor.Visit((IFontFaceList)me);
    }

    /// <summary>
    /// The name is ignored. Each call returns a new ContentEntry over the same stream store.
    /// </summary>
    public virtual IDocumentContainer Lookup(string name)
    {
        return new ContentEntry(GetCursor());
    }

    /// <summary>
    /// The collection is visited before its items, and loaded items are skipped. Adding or removing
    /// items during this loop would make the List enumerator throw.
    /// </summary>
    public void Register(IEntityVisitor3 visitor)
    {
        visitor.Visit6(this);
        foreach (IDocumentContainer item in items)
        {
            if (!item.GetIsLoaded())
                item.Register(visitor);
        }
    }

    public System.Collections.Generic.IEnumerator<IDocumentContainer> GetEnumerator()
    {
        var me = this;
        return me.items.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Add(IDocumentContainer layout)
    {
        items.Add(layout);
    }

    public void Clear()
    {
        items.Clear();
    }

    public bool Contains(IDocumentContainer layout)
    {
        return items.Contains(layout);
    }

    public void CopyTo(IDocumentContainer[] array, int arrayIndex)
    {
        items.CopyTo(array, arrayIndex);
    }

    public bool Remove(IDocumentContainer layout)
    {
        return items.Remove(layout);
    }

    public int IndexOf(IDocumentContainer layout)
    {
        return items.IndexOf(layout);
    }

    public void Insert(int index, IDocumentContainer layout)
    {
        items.Insert(index, layout);
    }

    public void RemoveAt(int index)
    {
        items.RemoveAt(index);
    }
}
