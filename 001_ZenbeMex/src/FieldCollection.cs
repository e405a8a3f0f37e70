/*
 * Copy-on-write wrapper over a CollectionStore of named PropertyEntry items plus per-name flags.
 * Every mutating method first calls EnsureWritable, which clones the store whenever it reports
 * itself shared. The ArgumentSet constructor adopts that set's store directly. ToSnapshot freezes
 * the current store and hands it to a new ArgumentSet, so later writes depend on IsShared to
 * trigger a clone before changing anything.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class FieldCollection : IEnumerable<PropertyEntry>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CollectionStore m_store;

    internal FieldCollection()
    {
        m_store = new CollectionStore();
    }

    internal FieldCollection(ArgumentSet source)
    {
        m_store = source.GetStore();
    }

    public IEnumerator<PropertyEntry> GetEnumerator()
    {
        return m_store.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    internal void Add(PropertyEntry pair)
    {
        EnsureWritable();
        m_store.Add(pair);
    }

    internal void AddRange(IEnumerable<PropertyEntry> pairs)
    {
        EnsureWritable();

        m_store.AddRange(pairs);
    }

    internal void AddIfNotNull(PropertyEntry pair)
    {
        if (pair != null)
        {
            EnsureWritable();
            m_store.Add(pair);
        }
    }

    /// <summary>
    /// Presence is judged by a null lookup on the entry's name. EnsureWritable runs only when
    /// something is actually added, so a no-op never clones.
    /// </summary>
    internal void AddIfMissing(PropertyEntry pair)
    {
        if (pair != null)
        {
            if (m_store[pair.GetName()] == null)
            {
                EnsureWritable();
                m_store.Add(pair);
            }
        }
    }

    /// <summary>
    /// Overwrites by name and resets that name's flags to None. Replace overwrites without touching
    /// flags.
    /// </summary>
    internal void Set(PropertyEntry pair)
    {
        EnsureWritable();

        m_store[pair.GetName()] = pair;
        m_store.SetFlags(pair.GetName(), EntryFlags.None);
    }

    internal void SetAll(IEnumerable<PropertyEntry> pairs)
    {
        EnsureWritable();

        foreach (PropertyEntry pair in pairs)
        {
            m_store[pair.GetName()] = pair;
            m_store.SetFlags(pair.GetName(), EntryFlags.None);
        }
    }

    /// <summary>
    /// An incoming priority entry always wins. A non-priority entry only overwrites when the name
    /// is absent or its current entry is not priority. Flags are reset to None in every case, even
    /// when the existing entry is kept. Example: stored priority "x" plus incoming plain "x" keeps
    /// the stored entry, but its flags become None.
    /// </summary>
    internal void MergeAll(IEnumerable<PropertyEntry> pairs)
    {
        EnsureWritable();

        foreach (PropertyEntry pair in pairs)
        {
            bool add = pair.IsPriority();
            if (!add)
            {
                PropertyEntry pairValue = m_store[pair.GetName()];
                add = ((pairValue == null) || !pairValue.IsPriority());
            }
            if (add)
            {
                m_store[pair.GetName()] = pair;
            }
            m_store.SetFlags(pair.GetName(), EntryFlags.None);
        }
    }

    internal void Replace(PropertyEntry pair)
    {
        EnsureWritable();
        m_store[pair.GetName()] = pair;
    }

    internal void AddName(string fieldName)
    {
        EnsureWritable();
        m_store.AddName(fieldName);
    }

    /// <summary>
    /// Returns whatever the store reports from adding the name with the Marked flag.
    /// </summary>
    internal bool TryAddName(string fieldName)
    {
        EnsureWritable();
        return m_store.AddName(fieldName, EntryFlags.Marked);
    }


    internal void AddNameFlagged(string fieldName)
    {
        EnsureWritable();
        m_store.AddName(fieldName, EntryFlags.Marked, true);
    }

    internal EntryFlags GetFlags(string fieldName)
    {
        return m_store.GetFlags(fieldName);
    }

    internal void AddNameWithFlags(string fieldName, EntryFlags fieldValue)
    {
        EnsureWritable();

        m_store.SetFlags(fieldName, fieldValue);
    }

    internal void AddNameWithSubset(string fieldName, ArgumentSet source)
    {
        EnsureWritable();

        m_store.SetFlags(fieldName, source.GetFlags(fieldName));
    }

    /// <summary>
    /// An empty collection returns ArgumentSet.Empty without freezing or sharing its store.
    /// </summary>
    internal ArgumentSet ToSnapshot()
    {
        if (GetCount() != 0)
        {
            m_store.Freeze();
            return new ArgumentSet(m_store);
        }

        return ArgumentSet.Empty;
    }

    /// <summary>
    /// Cloning here replaces m_store with a private copy before the caller writes to it.
    /// </summary>
    private void EnsureWritable()
    {
        if (m_store.IsShared())
            m_store = m_store.Clone();
    }

    internal int GetCount()
    {
        return m_store.GetCount();
    }

    [System.Runtime.CompilerServices.IndexerName("CurrentFieldsIndexer")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal PropertyEntry this[string key]
    {
        get { return m_store[key]; }
    }
}
