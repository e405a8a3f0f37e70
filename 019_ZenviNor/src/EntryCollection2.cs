using System.Collections;
using System.Collections.Generic;

/// <summary>
/// List of font face entries bound to a stream store.
/// </summary>
/// <seealso cref="System.Collections.Generic.IList{T}" />
internal sealed class EntryCollection2 : IShapeList, IList<IFontFaceList>
{
    private readonly List<IFontFaceList> m_list;
    private IStreamStore m_store;

    /// <summary>
    /// Initializes a new instance of the <see cref="EntryCollection2"/> class.
    /// </summary>
    /// <param name="store">The stream store.</param>
    internal EntryCollection2(IStreamStore store)
    {
        this.m_list = new List<IFontFaceList>();
        this.SetStore(store);
    }

    /// <summary>
    /// Gets a value indicating whether this instance is empty.
    /// </summary>
    /// <returns>True if is empty; otherwise, false.</returns>
    public bool IsValid()
    {
        // This is true when the list is empty, despite the method name.
        return this.Count <= 0;
    }

    /// <summary>
    /// Gets the stream store.
    /// </summary>
    /// <returns>The stream store.</returns>
    public IStreamStore GetCurrent()
    {
        return this.m_store;
    }

    /// <summary>
    /// Sets the stream store.
    /// </summary>
    /// <param name="store">The stream store.</param>
    private void SetStore(IStreamStore store)
    {
        this.m_store = store;
    }

    /// <summary>
    /// Gets the number of elements contained in the list.
    /// </summary>
    /// <returns>The list elements count.</returns>
    public int Count
    {
        get { return this.m_list.Count; }
    }

    /// <summary>
    /// Gets a value indicating whether this list is read only.
    /// </summary>
    public bool IsReadOnly
    {
        get { return false; }
    }

    /// <summary>
    /// Gets or sets the entry at the specified index.
    /// </summary>
    /// <param name="index">The index.</param>
    public IFontFaceList this[int index]
    {
        get { return this.m_list[index]; }
        set { this.m_list[index] = value; }
    }

    /// <summary>
    /// Clears the list and lets the visitor fill it again.
    /// </summary>
    /// <param name="visitor">The visitor.</param>
    public void RebuildFrom(IVisitor3 visitor)
    {
        // The list is emptied first, so the visitor fills it from scratch.
        this.m_list.Clear();
        visitor.Visit(this);
    }

    /// <summary>
    /// Creates a resolver bound to the stream store.
    /// </summary>
    /// <returns>The resolver.</returns>
    public IFontFaceList GetItem()
    {
        // Each call returns a new resolver bound to the current store, not an item from the list.
        return new ObjectKindResolver(this.GetCurrent());
    }

    /// <summary>
    /// Registers the container with every writable entry.
    /// </summary>
    /// <param name="container">The container.</param>
    public void VisitAll(IElementContainer container)
    {
        foreach (var item in m_list)
        {
            // Read-only entries are skipped and never registered.
            if (item.IsReadOnly2()) { continue; }
            item.Register((IEntityVisitor3)container);
        }
    }

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    public IEnumerator<IFontFaceList> GetEnumerator()
    {
        return this.m_list.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    /// <summary>
    /// Adds the specified item.
    /// </summary>
    /// <param name="item">The item.</param>
    public void Add(IFontFaceList item)
    {
        this.m_list.Add(item);
    }

    /// <summary>
    /// Removes all items.
    /// </summary>
    public void Clear()
    {
        this.m_list.Clear();
    }

    /// <summary>
    /// Determines whether the list contains a specific value.
    /// </summary>
    /// <param name="item">The object to locate.</param>
    public bool Contains(IFontFaceList item)
    {
        return this.m_list.Contains(item);
    }

    /// <summary>
    /// Copies the items to an array.
    /// </summary>
    /// <param name="array">The array.</param>
    /// <param name="arrayIndex">Index of the array.</param>
    public void CopyTo(IFontFaceList[] array, int arrayIndex)
    {
        this.m_list.CopyTo(array, arrayIndex);
    }

    /// <summary>
    /// Removes the first occurrence of a specific object.
    /// </summary>
    /// <param name="item">The object to remove.</param>
    public bool Remove(IFontFaceList item)
    {
        return this.m_list.Remove(item);
    }

    /// <summary>
    /// Determines the index of a specific item.
    /// </summary>
    /// <param name="item">The object to locate.</param>
    public int IndexOf(IFontFaceList item)
    {
        return this.m_list.IndexOf(item);
    }

    /// <summary>
    /// Inserts an item at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index.</param>
    /// <param name="item">The object to insert.</param>
    public void Insert(int index, IFontFaceList item)
    {
        this.m_list.Insert(index, item);
    }

    /// <summary>
    /// Removes the item at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index of the item to remove.</param>
    public void RemoveAt(int index)
    {
        this.m_list.RemoveAt(index);
    }
}
