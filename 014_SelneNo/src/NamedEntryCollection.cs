using System.Collections;
using System.Collections.Generic;

/// <summary>
///     Collection of named counters keyed by their names
/// </summary>
internal sealed class NamedEntryCollection : IEnumerable<NamedCounter>
{
    private Dictionary<string, NamedCounter> _entries;

    /// <summary>
    ///     Initializes a new instance of the <see cref="NamedEntryCollection" /> class.
    /// </summary>
    internal NamedEntryCollection()
    {
        _entries = new Dictionary<string, NamedCounter>();
    }

    /// <summary>
    /// New counters start at offset 0.
    /// </summary>
    internal void AddEntry(string id)
    {
        this.AddEntry(id, 0);
    }

    internal void AddEntry(string id, int offset)
    {
        // A duplicate id throws, because Dictionary.Add does not overwrite. A null id throws as
        // well.
        _entries.Add(id, new NamedCounter(id, offset));
    }

    public bool ContainsEntry(string id)
    {
        return _entries.ContainsKey(id);
    }

    public NamedCounter this[string id]
    {
        get
        {
            // An unknown id throws KeyNotFoundException. Use ContainsEntry or GetOrAddEntry to
            // avoid that.
            return _entries[id];
        }
    }

    /// <summary>
    /// Returns the existing counter when there is one, so its current state is kept.
    /// </summary>
    internal NamedCounter GetOrAddEntry(string id)
    {
        if (!ContainsEntry(id))
        {
            AddEntry(id);
        }
        return this[id];
    }

    /// <summary>
    ///     Creates a cloned copy of this instance.
    /// </summary>
    /// <returns>
    ///     Cloned instance.
    /// </returns>
    internal NamedEntryCollection Clone()
    {
        NamedEntryCollection result = new NamedEntryCollection();
        result._entries = new Dictionary<string, NamedCounter>();
        // Each counter is duplicated, so changes to the clone do not reach this instance. The
        // copies are keyed by their label, which must equal the original key.
        foreach (NamedCounter entry in _entries.Values)
        {
            result._entries.Add(entry.GetLabel(), entry.Duplicate());
        }
        return result;
    }

    /// <summary>
    ///     Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>
    ///     A <see cref="T:System.Collections.Generic.IEnumerator`1" /> that can be used to iterate through the collection.
    /// </returns>
    public IEnumerator<NamedCounter> GetEnumerator()
    {
        // The dictionary's enumeration order is not guaranteed. Callers should not rely on
        // insertion order.
        return (IEnumerator<NamedCounter>)_entries.Values.GetEnumerator();
    }

    /// <summary>
    ///     Returns an enumerator that iterates through a collection.
    /// </summary>
    /// <returns>
    ///     An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the collection.
    /// </returns>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
