/*
 * A sorted list keyed by strings, compared ordinally unless another comparer is given, with
 * index-based reads and writes added.
 */
using System;
using System.Collections.Generic;
using System.Web;

internal sealed class SortedStringList<T> : System.Collections.Generic.SortedList<string, T>
{
    public SortedStringList() : this(StringComparer.Ordinal)
    {
    }

    public SortedStringList(System.Collections.Generic.IComparer<System.String> comparer) : base(comparer)
    {
    }

    public void AppendAll(SortedStringList<T> other)
    {
        foreach (System.Collections.Generic.KeyValuePair<System.String, T> entry in other)
        {
            // Add throws on a key already present. A partial overlap therefore fails midway, and
            // the entries before the duplicate stay added.
            base.Add(entry.Key, entry.Value);
        }
    }

    public void SetValueAt(int index, T value)
    {
        // The index must be within [0, Count). Writing through the key replaces the value without
        // changing the order.
        System.String key = Keys[index];
        base[key] = value;
    }

    public T GetValueAt(int index)
    {
        return Values[index];
    }

    public T GetValueOrDefault(System.String key, T defaultValue)
    {
        if (ContainsKey(key))
        {
            return base[key];
        }
        return defaultValue;
    }

    public System.String GetKeyAt(int index)
    {
        return Keys[index];
    }
}
