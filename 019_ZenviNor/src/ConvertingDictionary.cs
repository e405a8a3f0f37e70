using System;
using System.Collections.Generic;

/// <summary>
/// Helper substitution class for a dictionary that would allow a different value type T2
/// per the one provided on the constructor.
/// </summary>
/// <typeparam name="T0">The dictionary type entry keys.</typeparam>
/// <typeparam name="T1">The type entries of the backing dictionary.</typeparam>
/// <typeparam name="T2">The type entries of the exposed, casted dictionary.</typeparam>
internal struct ConvertingDictionary<T0, T1, T2> : IDictionary<T0, T2>
{
    private readonly IDictionary<T0, T1> backing; readonly Converter<T2, T1> toBacking;

    readonly Converter<T1, T2> fromBacking;

    /// <summary>
    /// Initializes a new instance of the <see cref="ConvertingDictionary{T0, T1, T2}"/> struct.
    /// </summary>
    public ConvertingDictionary(IDictionary<T0, T1> dictionary, Converter<T2, T1> container, Converter<T1, T2> resolver)
    {
        this.backing = dictionary;
        this.toBacking = container;
        this.fromBacking = resolver;
    }

    /// <inheritdoc/>
    public T2 this[T0 key]
    {
        get
        {
            // A missing key throws from the backing indexer. The converter is not called in that
            // case.
            return this.fromBacking(this.backing[key]);
        }

        set
        {
            this.backing[key] = this.toBacking(value);
        }
    }

    /// <inheritdoc/>
    public ICollection<T0> Keys => this.backing.Keys;

    /// <inheritdoc/>
    public int Count => this.backing.Count;

    /// <inheritdoc/>
    public bool ContainsKey(T0 key)
    {
        return this.backing.ContainsKey(key);
    }

    /// <inheritdoc/>
    public bool TryGetValue(T0 key, out T2 value)
    {
        if (this.backing.TryGetValue(key, out T1 t))
        {
            value = this.fromBacking(t);
            return true;
        }

        value = default(T2);
        return false;
    }

    /// <inheritdoc/>
    public void Add(T0 key, T2 value)
    {
        // Unlike the usual IDictionary.Add, this goes through the indexer, so a duplicate key
        // overwrites the old value instead of throwing.
        this[key] = value;
    }

    /// <inheritdoc/>
    public bool Remove(T0 key)
    {
        return this.backing.Remove(key);
    }

    /// <inheritdoc/>
    public void Add(KeyValuePair<T0, T2> item)
    {
        // Same overwrite behaviour as Add(key, value).
        this[item.Key] = item.Value;
    }

    /// <inheritdoc/>
    public void Clear()
    {
        this.backing.Clear();
    }
}
