/*
 * Implements IDictionary by handing every member straight to the dictionary passed to the
 * constructor. Reads, writes, enumeration and synchronization all act on that one shared instance,
 * and changes made through either reference are seen by both.
 */
using System;
using System.Collections;

internal sealed class DictionaryWrapper : IDictionary
{
	/// <summary>
	/// Stored as given, with no null check, and never replaced after construction.
	/// </summary>
	protected readonly IDictionary innerDictionary;

	public DictionaryWrapper(IDictionary dictionary)
	{			
		this.innerDictionary = dictionary;
	}
	
	public Boolean IsFixedSize
	{
		get
		{
			return this.innerDictionary.IsFixedSize;
		}
	}

	public Boolean IsReadOnly
	{
		get
		{
			return this.innerDictionary.IsReadOnly;
		}
	}
	
	public ICollection Keys
	{
		get
		{
			return this.innerDictionary.Keys;
		}
	}

	public Int32 Count
	{
		get
		{
			return this.innerDictionary.Count;
		}
	}
	
	public Boolean IsSynchronized {
		get { return this.innerDictionary.IsSynchronized; }
	}	

	public Object SyncRoot {
		get { return this.innerDictionary.SyncRoot; }
	}		

	public ICollection Values {
		get { return this.innerDictionary.Values; }
	}
    /// <summary>
    /// Missing keys, null keys and read-only or fixed-size cases follow the inner dictionary's own
    /// behaviour.
    /// </summary>
    public Object this[Object key] {
        get { return this.innerDictionary[key]; }
        set { this.innerDictionary[key] = value; }
    }
    public void Remove(Object key)
    {
        this.innerDictionary.Remove(key);
    }

    public void CopyTo(Array array, Int32 index)
    {
        this.innerDictionary.CopyTo(array, index);
    }

    /// <summary>
    /// The non-generic enumerator is implemented explicitly, so callers see the public
    /// GetEnumerator that returns IDictionaryEnumerator.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.innerDictionary.GetEnumerator();
    }

    public void Add(Object key, Object value)
    {
        this.innerDictionary.Add(key, value);
    }
    public void Clear()
    {
        this.innerDictionary.Clear();
    }

    public Boolean Contains(Object key)
    {
        return this.innerDictionary.Contains(key);
    }
    public IDictionaryEnumerator GetEnumerator()
    {
        return this.innerDictionary.GetEnumerator();
    }
}
