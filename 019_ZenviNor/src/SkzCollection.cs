/// <summary>
/// Mutable list of EntryItem objects that forwards every IList and ICollection operation to an
/// inner List, so index, duplicate and range behaviour is List's. Add9 clears the list and then
/// hands the collection to a visitable, which may add entries through it.
/// </summary>
internal sealed class SkzCollection : IEntryList, System.Collections.Generic.IList<EntryItem>, System.Collections.Generic.ICollection<EntryItem>, System.Collections.Generic.IEnumerable<EntryItem>, System.Collections.IEnumerable
{
    private readonly System.Collections.Generic.List<EntryItem> items;

    internal SkzCollection()
    {
        items = new System.Collections.Generic.List<EntryItem>();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsFixedSize()
    {
        // Reports true only while the list is empty. With one or more items it returns false.
        return Count <= 0;
    }

    public int Count => items.Count;

    public bool IsReadOnly => false;

    public EntryItem this[int index] { get
	{
		return items[index];
	}
	set
	{
		// Getting or setting an index outside 0..Count-1 throws, as List does.
		items[index] = value;
	}
}

    public void Add9(IVisitable visitable)
    {
        items.Clear();
        visitable.__n79e61607574be3fae39f3acf(this);
    }

    public EntryItem Peek()
    {
        // Does not read the list. Each call returns a new NamedItemVisitor, whatever the
        // collection holds.
        return new NamedItemVisitor();
    }

    public System.Collections.Generic.IEnumerator<EntryItem> GetEnumerator()
    {
        return items.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Add(EntryItem item)
    {
        items.Add(item);
    }

    public void Clear()
    {
        items.Clear();
    }

    public bool Contains(EntryItem item)
    {
        return items.Contains(item);
    }

    public void CopyTo(EntryItem[] array, int arrayIndex)
    {
        items.CopyTo(array, arrayIndex);
    }

    public bool Remove(EntryItem item)
    {
        return items.Remove(item);
    }

    public int IndexOf(EntryItem item)
    {
        return items.IndexOf(item);
    }

    public void Insert(int index, EntryItem item)
    {
        items.Insert(index, item);
    }

    public void RemoveAt(int index)
    {
        items.RemoveAt(index);
    }
}
