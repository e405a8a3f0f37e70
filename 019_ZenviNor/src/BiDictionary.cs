/*
 * Keeps a two-way map between T0 keys and T1 values in two Dictionary instances, so lookups work
 * from either side. Each mutator updates both dictionaries, removing the paired entry from the
 * other side. Enumeration, Count and ForwardView all read the key-to-value dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

internal sealed class BiDictionary<T0, T1> : IEnumerable<KeyValuePair<T0, T1>>
{
    private readonly Dictionary<T0, T1> _key2val = new Dictionary<T0, T1>();
    private readonly Dictionary<T1, T0> _val2key = new Dictionary<T1, T0>();

    internal int Count()
    {
        return _key2val.Count;
    }

    public IEnumerator<KeyValuePair<T0, T1>> GetEnumerator()
    {
        return _key2val.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    internal bool ContainsForward(T0 k0)
    {
        return _key2val.ContainsKey(k0);
    }

    internal bool ContainsReverse(T1 k1)
    {
        return _val2key.ContainsKey(k1);
    }

    /// <summary>
    /// Throws KeyNotFoundException when k1 is not a stored value; check ContainsReverse first.
    /// </summary>
    internal T0 FindKey(T1 k1)
    {
        return _val2key[k1];
    }

    /// <summary>
    /// Returns the inner dictionary itself rather than a copy, so later changes show through this
    /// view.
    /// </summary>
    internal IReadOnlyDictionary<T0, T1> ForwardView()
    {
        return _key2val;
    }

    internal void RemoveKey(T0 k0)
    {
        if (!ContainsForward(k0))
        {
            return;
        }
        // The value is read before removal so that its reverse entry can be dropped too. Keys that
        // are not present are ignored.
        var val = _key2val[k0];
        _key2val.Remove(k0);
        _val2key.Remove(val);
    }

    internal void RemoveKey(System.Func<T0, bool> predicate)
    {
        // ToArray copies the matching keys first, because removing from a Dictionary while
        // enumerating its Keys throws.
        foreach (var key in _key2val.Keys.Where(predicate).ToArray())
        {
            RemoveKey(key);
        }
    }

    /// <summary>
    /// Lazy: keys are filtered only as the caller iterates, so the map must not change until the
    /// enumeration finishes.
    /// </summary>
    internal IEnumerable<T1> EnumerateValuesWhere(System.Func<T0, bool> predicate)
    {
        foreach (var key in _key2val.Keys.Where(predicate))
        {
            yield return FindValue(key);
        }
    }

    internal void RemoveValue(T1 k1)
    {
        if (!ContainsReverse(k1))
        {
            return;
        }
        var key = _val2key[k1];
        _key2val.Remove(key);
        _val2key.Remove(k1);
    }

    internal void RemoveValue(System.Func<T1, bool> predicate)
    {
        foreach (var val in _val2key.Keys.Where(predicate).ToArray())
        {
            RemoveValue(val);
        }
    }

    internal T1 FindValue(T0 k0)
    {
        return _key2val[k0];
    }

    internal IReadOnlyDictionary<T1, T0> ReverseView()
    {
        return _val2key;
    }

    internal void Set(T0 k0, T1 k1)
    {
        // Dropping the old pair first also removes the reverse entry for k0's previous value. For
        // example, Set(a,1) then Set(a,2) leaves only a paired with 2.
        if (_key2val.ContainsKey(k0))
        {
            RemoveKey(k0);
        }
        _val2key[k1] = k0;
        _key2val[k0] = k1;
    }

    /// <summary>
    /// Same as Set, with the arguments given value-first.
    /// </summary>
    internal void SetReversed(T1 k1, T0 k0)
    {
        if (_key2val.ContainsKey(k0))
        {
            RemoveKey(k0);
        }
        _val2key[k1] = k0;
        _key2val[k0] = k1;
    }
}
