/// <summary>
/// A set of unique items built on a Dictionary whose keys are the items and whose values are always
/// null. Adding an existing item overwrites its entry instead of throwing, so Count does not
/// change.
/// </summary>
internal sealed class UniqueSet<T0> : System.Collections.Generic.ICollection<T0>
{
    // Fields
    private readonly System.Collections.Generic.Dictionary<T0, object> items;

    // Constructors
    public UniqueSet()
    {
        this.items = new System.Collections.Generic.Dictionary<T0, object>();
    }

    public UniqueSet(System.Collections.Generic.IEnumerable<T0> collection) : this()
    {
        if (collection == null) return;
        foreach (T0 item in collection)
        {
            Add(item);
        }
    }

    // Properties
    public int Count
    {
        get
        {
            return this.items.Count;
        }
    }

    public bool IsReadOnly
    {
        get
        {
            return false;
        }
    }

    // Methods
    public void Add(T0 item)
    {
        // Null reference-type items throw, because a Dictionary key cannot be null.
        if (!(item is System.ValueType) && item == null) throw new System.ArgumentNullException(StringTable.GetString(1522533851));
        // Indexer assignment keeps duplicates silent, unlike Dictionary.Add, which would throw.
        this.items[item] = null;
    }

    public void Clear()
    {
        this.items.Clear();
    }

    public bool Contains(T0 item)
    {
        return this.items.ContainsKey(item);
    }

    public bool Remove(T0 item)
    {
        return this.items.Remove(item);
    }

    public void CopyTo(T0[] array, int arrayIndex)
    {
        if (array == null) throw new System.ArgumentNullException(StringTable.GetString(1522533836));
        // An arrayIndex equal to array.Length passes this check; whether the items fit is left to
        // the key collection's CopyTo.
        if (arrayIndex < 0 || arrayIndex > array.Length) throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522533809));
        this.items.Keys.CopyTo(array, arrayIndex);
    }

    public System.Collections.Generic.IEnumerator<T0> GetEnumerator()
    {
        // Items come back in the dictionary's key order, which this set does not control.
        return this.items.Keys.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public System.Collections.Generic.List<T0> ToList()
    {
        return new System.Collections.Generic.List<T0>(this);
    }

    public UniqueSet<T0> CreateEmpty()
    {
        // Returns a new empty set; none of this set's items are copied.
        return new UniqueSet<T0>();
    }
}
