/*
 * Defines two collection types: a Collection<Item> subclass with nothing of its own, and a
 * dictionary wrapper whose every IDictionary member calls the same member on the wrapped
 * dictionary. Reads, writes and enumeration therefore all act on that one inner instance.
 */
using System.Collections.ObjectModel;

/// <summary>
/// All list behaviour comes from Collection&lt;Item&gt;; nothing is overridden, so adding,
/// inserting and removing work exactly as in the base class.
/// </summary>
internal sealed class ItemCollection2 : Collection<Item>
{
    public ItemCollection2()
    {
    }
}

internal sealed class ForwardingDictionary : System.Collections.IDictionary
{
    /// <summary>
    /// Set once in the constructor; changes made through this wrapper show up for anyone else
    /// holding the same dictionary, and the other way round.
    /// </summary>
    protected readonly System.Collections.IDictionary Inner;

    /// <summary>
    /// Does not check inner for null, so a null argument fails only later, when a member is first
    /// used.
    /// </summary>
    public ForwardingDictionary(System.Collections.IDictionary inner)
    {
        this.Inner = inner;
    }

    public bool IsFixedSize
    {
        get
        {
            return Inner.IsFixedSize;
        }
    }
    public bool IsReadOnly
    {
        get
        {
            return Inner.IsReadOnly;
        }
    }
    public System.Collections.ICollection Keys
    {
        get
        {
            return Inner.Keys;
        }
    }
    public int Count
    {
        get
        {
            return Inner.Count;
        }
    }
    public bool IsSynchronized
    {
        get
        {
            return Inner.IsSynchronized;
        }
    }
    public object SyncRoot
    {
        get
        {
            return Inner.SyncRoot;
        }
    }
    public System.Collections.ICollection Values
    {
        get
        {
            return Inner.Values;
        }
    }
    public object this[object key]
    {
        get
        {
            return this.Inner[key];
        }
        set
        {
            this.Inner[key] = value;
        }
    }
    public void Remove(object key)
    {
        this.Inner.Remove(key);
    }
    public void CopyTo(System.Array array, int index)
    {
        this.Inner.CopyTo(array, index);
    }
    /// <summary>
    /// Returns the same enumerator as the public GetEnumerator, so foreach yields DictionaryEntry
    /// items from the inner dictionary.
    /// </summary>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return this.Inner.GetEnumerator();
    }
    public void Add(object key, object value)
    {
        this.Inner.Add(key, value);
    }
    public void Clear()
    {
        this.Inner.Clear();
    }
    public bool Contains(object key)
    {
        return this.Inner.Contains(key);
    }
    public System.Collections.IDictionaryEnumerator GetEnumerator()
    {
        return this.Inner.GetEnumerator();
    }
}
