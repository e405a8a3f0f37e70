/*
 * A list-backed collection of name/value entries, searched linearly with NamedEntry.Matches. Add
 * always appends, so the same name can appear more than once, and Find returns the first match.
 * The indexer setter replaces the first match's value or appends a new entry. The non-generic
 * ICollection members forward to the list.
 */
using System.Collections;
using System.Collections.Generic;
internal sealed partial class NamedValueCollection : System.Collections.ICollection
{
    private List<NamedEntry> entries = new List<NamedEntry>();
    public NamedValueCollection()
    {
    }

    /// <summary>
    /// Does not check for an existing name, so duplicates are allowed.
    /// </summary>
    public void Add(string name, ValueItem value)
    {
        Add(new NamedEntry(name, value));
    }

    public void Remove(string name)
    {
        // Removes only one entry per call, even when other entries match the same name.
        NamedEntry entry = Find(name);
        if (entry != null)
        {
            entries.Remove(entry);
        }
    }

    public bool Contains(string name)
    {
        return !(Find(name) == null);
    }

    private void Add(NamedEntry entry)
    {
        entries.Add(entry);
    }

    private void Set(string name, ValueItem value)
    {
        NamedEntry entry = Find(name);
        if (entry == null)
        {
            Add(name, value);
            return;
        }

        entry.SetValue(value);
    }

    /// <summary>
    /// Returns null when no entry matches.
    /// </summary>
    private NamedEntry Find(string name)
    {
        foreach (NamedEntry entry in entries)
        {
            if (entry.Matches(name))
            {
                return entry;
            }
        }

        return null;
    }

    [System.Runtime.CompilerServices.IndexerName("Item")]
    public ValueItem this[string name]
    {
        get
        {
            // Reading a name that is not present dereferences null and throws
            // NullReferenceException.
            return Find(name).GetValue();
        }

        set
        {
            // Goes through Set, which updates an existing entry in place or appends a new one.
            Set(name, value);
        }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        // The enumerator yields NamedEntry objects, not ValueItem values.
        return (System.Collections.IEnumerator)entries.GetEnumerator();
    }

    void System.Collections.ICollection.CopyTo(System.Array array, int index)
    {
        ((System.Collections.ICollection)entries).CopyTo(array, index);
    }

    public int Count
    {
        get
        {
            return entries.Count;
        }
    }

    object System.Collections.ICollection.SyncRoot
    {
        get
        {
            return ((System.Collections.ICollection)entries).SyncRoot;
        }
    }

    bool System.Collections.ICollection.IsSynchronized
    {
        get
        {
            return ((System.Collections.ICollection)entries).IsSynchronized;
        }
    }

    private sealed partial class NamedEntry
    {
        private ValueItem entryValue;

        private readonly string entryName;

        /// <summary>
        /// -1 means not computed yet; the hash is cached after the first call, and the readonly
        /// name keeps the cache valid.
        /// </summary>
        private int hashCode = -1;
        public NamedEntry(string name, ValueItem value)
        {
            SetValue(value);
            entryName = name;
        }

        /// <summary>
        /// A null argument or one that is not a NamedEntry is never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            NamedEntry other = obj as NamedEntry;
            if (object.ReferenceEquals(null, other))
            {
                return false;
            }

            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            // Two entries are equal when their upper-cased names are equal, so names differing
            // only in case compare equal. List.Remove in the outer class relies on this Equals.
            return entryName.ToUpper() == other.entryName.ToUpper();
        }

        public override int GetHashCode()
        {
            if (hashCode == -1)
            {
                // Hashes the upper-cased name, so names equal under Equals also share a hash code.
                hashCode = GetName().ToUpper().GetHashCode();
            }

            return hashCode;
        }
    }
}
