using System;
using System.Collections;

/// <summary>
/// An <see cref="IDictionary" /> implementation; basically the same as a Hashtable,
/// except that elements are returned in the order that they are inserted. Accessing
/// elements by ordinal (integers) is not supported.
/// </summary>
internal sealed class OrderedDictionary : IDictionary
{
    /// <summary>
    /// Storage of dictionary elements.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal readonly IDictionary entries = StreamUtil.CreateDictionary();

    /// <summary>
    /// Order of insertion of keys.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal readonly IList keyOrder = StreamUtil.CreateArrayList();

    /// <summary>
    /// Initializes a new instance of the <see cref="OrderedDictionary" /> class.
    /// </summary>
    public OrderedDictionary()
    {
    }

    #region IDictionary Members

    /// <summary>
    /// Adds an element to the collection.
    /// </summary>
    /// <param name="key">The key of the element.</param>
    /// <param name="value">The value of the element.</param>
    public void Add(object key, object value)
    {
        // Adding a duplicate key throws in the underlying dictionary before the order list is
        // touched, so the two stay in step.
        entries.Add(key, value);
        keyOrder.Add(key);
    }

    /// <summary>
    /// Removes all elements from the collection.
    /// </summary>
    public void Clear()
    {
        entries.Clear();
        keyOrder.Clear();
    }

    /// <summary>
    /// Determines whether the collection contains an element by key.
    /// </summary>
    /// <param name="key">The key of the element to locate.</param>
    /// <returns>True if the collection contains an element by key; otherwise,
    /// false.</returns>
    public bool Contains(object key)
    {
        return entries.Contains(key);
    }

    /// <summary>
    /// Gets the number of elements in the collection.
    /// </summary>
    public int Count => entries.Count;

    /// <summary>
    /// Copies the entries in the current order to a one-dimensional array.
    /// </summary>
    /// <param name="array">The one-dimensional array that is the destination of the values</param>
    /// <param name="index"> The zero-based relative index in array at which copying begins.</param>
    public void CopyTo(Array array, int index)
    {
        // Only values are copied, in insertion order, not key/value pairs; the array must have
        // Count free slots from index.
        foreach (object key in keyOrder)
        {
            array.SetValue(entries[key], index++);
        }
    }

    #endregion

    #region IEnumerable Members

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Gets an enumerator to iterate over the collection, starting from the first
    /// element sorted to the order that items were originally inserted.
    /// </summary>
    /// <returns>An <see cref="IDictionaryEnumerator" />.</returns>
    public IDictionaryEnumerator GetEnumerator()
    {
        return new OrderedEnumerator(this);
    }

    #endregion

    #region IDictionary Members

    /// <summary>
    /// Removes the element by key from the collection.
    /// </summary>
    /// <param name="key">The key of the element to remove.</param>
    public void Remove(object key)
    {
        entries.Remove(key);
        // List removal scans linearly, so removing a key costs time proportional to Count.
        keyOrder.Remove(key);
    }

    /// <summary>
    /// Gets a value indicating whether the collection is fixed in size.
    /// </summary>
    public bool IsFixedSize => false;

    /// <summary>
    /// Gets a value indicating whether the collection is read-only.
    /// </summary>
    public bool IsReadOnly => false;

    /// <summary>
    /// Gets a value indicating whether the collection is synchronized and thread-safe.
    /// </summary>
    public bool IsSynchronized => false;

    /// <summary>
    /// Gets an object that can be used for synchronization.
    /// </summary>
    public object SyncRoot => this;

    /// <summary>
    /// Gets a list of all keys in the collection, sorted to the order of insertion.
    /// </summary>
    public ICollection Keys => StreamUtil.CopyToList(keyOrder);

    /// <summary>
    /// Gets a list of all values in the collection, sorted to the order of insertion.
    /// </summary>
    public ICollection Values
    {
        get
        {
            // The list is created with capacity for every key, since one value is added per key.
            IList result = StreamUtil.CreateListWithCapacity(keyOrder.Count);

            foreach (object key in keyOrder)
            {
                result.Add(entries[key]);
            }

            return result;
        }
    }

    /// <summary>
    /// Gets or sets a value by key in the collection.
    /// </summary>
    public object this[object key]
    {
        get => entries[key];

        set
        {
            // Replacing a value keeps the key's original position; only a new key is appended to
            // the order.
            if (!entries.Contains(key))
            {
                keyOrder.Add(key);
            }

            entries[key] = value;
        }
    }
    #endregion
}
