/*
 * Keeps a dictionary from PropertyKey to untyped values, with typed reads through TryGetValue and
 * a copy operation.
 */
using System;
using System.Collections.Generic;

internal class PropertyBag4
{
    private readonly System.Collections.Generic.Dictionary<PropertyKey, object> values = new System.Collections.Generic.Dictionary<PropertyKey, object>();

    /// <summary>
    /// Reading a missing key throws as the dictionary does, while writing replaces an existing
    /// value or adds a new entry.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("Entry")]
    public object this[PropertyKey d]
    {
        get
        {
            return values[d];
        }
        set
        {
            if (Contains(d))
            {
                values[d] = value;
            }
            else
            {
                Add(d, value);
            }
        }
    }

    public void Add(PropertyKey d, object e)
    {
        values.Add(d, e);
    }

    public bool Contains(PropertyKey d)
    {
        return values.ContainsKey(d);
    }

    /// <summary>
    /// A missing key throws ArgumentException rather than being ignored.
    /// </summary>
    public void Remove(PropertyKey d)
    {
        if (Contains(d))
        {
            values.Remove(d);
            return;
        }
        throw new System.ArgumentException(StringTable2.Lookup(-2076713223));
    }

    /// <summary>
    /// A found value of another type makes the cast throw instead of returning false.
    /// </summary>
    public bool TryGetValue<T>(PropertyKey d, out T e)
    {
        object value;
        if (values.TryGetValue(d, out value))
        {
            e = (T)value;
            return true;
        }
        e = default(T);
        return false;
    }

    public int GetCount()
    {
        return values.Count;
    }

    public System.Collections.Generic.IEnumerable<PropertyKey> GetKeys()
    {
        return values.Keys;
    }

    /// <summary>
    /// Copies only the map, so both bags refer to the same value objects.
    /// </summary>
    public PropertyBag4 Clone()
    {
        PropertyBag4 obj = new PropertyBag4();
        foreach (KeyValuePair<PropertyKey, object> item in values)
        {
            obj.values.Add(item.Key, item.Value);
        }
        return obj;
    }
}
