using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Implements key-based mapping, where every key is mapped to a group of values.
/// </summary>
internal sealed class KeyedGroupCollection<T0, T1> : ILookupTable<T0, T1>, IEnumerable<IGroup<T0, T1>>
{
    /// <summary>
    /// One group per key; Add throws when a group with the same key is already present.
    /// </summary>
    private readonly Dictionary<T0, IGroup<T0, T1>> _dictionary;

    internal KeyedGroupCollection(IEqualityComparer<T0> comparer)
    {
        _dictionary = new Dictionary<T0, IGroup<T0, T1>>(comparer);
    }

    internal void Add(IGroup<T0, T1> item)
    {
        _dictionary.Add(item.GetKey(), item);
    }

    /// <summary>
    /// Returns null rather than an empty sequence for an unknown key, so callers of the indexer
    /// must check for null.
    /// </summary>
    internal IEnumerable<T1> GetValues(T0 key)
    {
        if (!_dictionary.TryGetValue(key, out IGroup<T0, T1> collection))
        {
            return null;
        }
        return collection;
    }

    /// <summary>
    /// Gets the number of keys in this mapping.
    /// </summary>
    public int GetCount()
    {
        return _dictionary.Count;
    }

    /// <summary>
    /// Gets a specific collection, by key.
    /// </summary>
    /// <param name="key">The key to use for collection lookup.</param>
    /// <returns>The collection associated with that key.</returns>
    public IEnumerable<T1> this[T0 key] => GetValues(key);

    /// <summary>
    /// Determines whether this index contains any objects for the given key.
    /// </summary>
    /// <param name="key">The key to use for lookup.</param>
    /// <returns>True if any objects are indexed for the given key; false otherwise.</returns>
    public bool ContainsKey(T0 key)
    {
        return _dictionary.ContainsKey(key);
    }

    /// <summary>
    /// Creates a projection over this index.
    /// </summary>
    /// <typeparam name="TResult">The type of value produced by the projection.</typeparam>
    /// <param name="projection">The projection to apply to each (key, values) pair.</param>
    /// <returns>A sequence of projected elements.</returns>
    public IEnumerable<TResult> Select<TResult>(BinaryMapper<T0, IEnumerable<T1>, TResult> projection)
    {
        // The null check runs only when enumeration starts, because the method is an iterator.
        if (projection == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109268709));
        }

        foreach (var kvp in _dictionary)
        {
            yield return projection(kvp.Key, kvp.Value);
        }
    }

    /// <inheritdoc />
    public IEnumerator<IGroup<T0, T1>> GetEnumerator()
    {
        return _dictionary.Values.GetEnumerator();
    }

    /// <inheritdoc />
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
