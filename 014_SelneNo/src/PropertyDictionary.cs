/*
 * Wraps a Dictionary<object, object> so it works both as a resource value and as a generic
 * dictionary, passing each IDictionary member to the wrapped map. Typed getters run a key through
 * LookupValue and then convert the result with Convert or an as-cast. A mismatched type therefore
 * throws for numbers and booleans but yields null for arrays and nested dictionaries.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal partial class PropertyDictionary : ExecutableResource, IDictionary<object, object>, ICollection<KeyValuePair<object, object>>, IEnumerable<KeyValuePair<object, object>>, IEnumerable
{
    /// <summary>
    /// Held by reference, because the constructor stores the passed dictionary without copying it,
    /// so outside changes to that dictionary show through.
    /// </summary>
    protected Dictionary<object, object> entries;

    protected PropertyDictionary(Dictionary<object, object> entries) : base(false)
    {
        this.entries = entries;
    }

    public int Count
    {
        get { return entries.Count; }
    }

    public ICollection<object> Keys
    {
        get { return entries.Keys; }
    }

    public ICollection<object> Values
    {
        get { return entries.Values; }
    }

    public bool IsReadOnly
    {
        get { return false; }
    }

    public virtual object this[object key]
    {
        get { return entries[key]; }
        set { entries[key] = value; }
    }

    public bool ContainsKey(object key)
    {
        return entries.ContainsKey(key);
    }

    public void Add(object key, object value)
    {
        entries.Add(key, value);
    }

    public bool Remove(object key)
    {
        return entries.Remove(key);
    }

    public virtual bool TryGetValue(object key, out object value)
    {
        return entries.TryGetValue(key, out value);
    }

    /// <summary>
    /// Returns the stored value unchanged when it already is T, and otherwise converts it: a stored
    /// string "12" with T int gives 12, and a stored 3.7 gives 4. Values that can't be converted
    /// throw from Convert.ChangeType, and only an absent key yields defaultValue.
    /// </summary>
    public T GetOrDefault<T>(object key, T defaultValue)
    {
        object value;
        if (entries.TryGetValue(key, out value))
        {
            if (value is T)
            {
                return (T)value;
            }

            return (T)Convert.ChangeType(value, typeof(T));
        }

        return defaultValue;
    }

    public bool GetBoolean(object key)
    {
        return Convert.ToBoolean(LookupValue(key));
    }

    public int GetInt(object key)
    {
        return Convert.ToInt32(LookupValue(key));
    }

    public double GetDouble(object key)
    {
        return Convert.ToDouble(LookupValue(key));
    }

    public ArrayValue GetValueAs(object key)
    {
        return LookupValue(key) as ArrayValue;
    }

    public PropertyDictionary GetDictionary(object key)
    {
        return LookupValue(key) as PropertyDictionary;
    }

    /// <summary>
    /// Writes through the target's virtual indexer, overwriting keys the target already has; values
    /// are shared, not cloned.
    /// </summary>
    public void CopyEntriesTo(PropertyDictionary target)
    {
        if (target == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312944697));
        }

        foreach (KeyValuePair<object, object> entry in entries)
        {
            target[entry.Key] = entry.Value;
        }
    }

    public void ForEachEntry(DualHandler<object, object> handler)
    {
        if (handler == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312945612));
        }

        // Iterates a snapshot of the keys so the handler may add or remove entries. Keys removed
        // before their turn are skipped, and keys added during the loop are not visited.
        foreach (object key in new List<object>(entries.Keys))
        {
            object value;
            if (!entries.TryGetValue(key, out value))
            {
                continue;
            }

            handler.Invoke(key, value);
        }
    }

    /// <summary>
    /// Shallow copy: the new dictionary holds the same key and value references as this one.
    /// </summary>
    public override BaseValue CloneNode()
    {
        return new PropertyDictionary(new Dictionary<object, object>(entries));
    }

    public void Clear()
    {
        entries.Clear();
    }

    public IEnumerator<KeyValuePair<object, object>> GetEnumerator()
    {
        return entries.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return entries.GetEnumerator();
    }

    public void Add(KeyValuePair<object, object> item)
    {
        Add(item.Key, item.Value);
    }

    /// <summary>
    /// Matches only when the key exists and its value is equal by object.Equals. Remove(pair)
    /// relies on this to leave a key with a different value in place.
    /// </summary>
    public bool Contains(KeyValuePair<object, object> item)
    {
        object value;
        if (!TryGetValue(item.Key, out value))
        {
            return false;
        }

        return object.Equals(value, item.Value);
    }

    /// <summary>
    /// Writes in the dictionary's enumeration order, starting at arrayIndex. An array that is too
    /// short throws IndexOutOfRangeException after the slots that fit have been filled.
    /// </summary>
    public void CopyTo(KeyValuePair<object, object>[] array, int arrayIndex)
    {
        int index = arrayIndex;
        foreach (KeyValuePair<object, object> entry in entries)
        {
            array[index++] = entry;
        }
    }

    public bool Remove(KeyValuePair<object, object> item)
    {
        if (!Contains(item))
        {
            return false;
        }

        return Remove(item.Key);
    }
}
