using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Thread-safe registry of entries stored by their name.
/// </summary>
internal sealed class ResourceRegistry : IEntryStore
{
    private readonly Dictionary<string, IEntry> m_data;
    private readonly ReaderWriterLock rwLock;

    /// <summary>
    /// Constructor.
    /// </summary>
    public ResourceRegistry(Dictionary<string, IEntry> entries)
    {
        // The caller's dictionary is stored as given, so entries added here appear in it.
        m_data = entries;
        rwLock = new ReaderWriterLock();
    }

    /// <summary>
    /// Returns all registered entries.
    /// </summary>
    public IEnumerable<IEntry> GetAll()
    {
        this.rwLock.AcquireReaderLock(Timeout.Infinite);
        try
        {
            return new List<IEntry>(m_data.Values);
        }
        finally
        {
            this.rwLock.ReleaseReaderLock();
        }
    }

    /// <summary>
    /// Adds an entry, replacing one with the same name.
    /// </summary>
    /// <param name="entryToAdd">Entry to add.</param>
    public void Add(IEntry entryToAdd)
    {
        Guard.ThrowIfNull(entryToAdd, StringTable.Lookup(678437092));
        // Null or empty keys are rejected before the lock is taken.
        if (String.IsNullOrEmpty(entryToAdd.GetKey()))
        {
            throw new ArgumentException(StringTable.Lookup(678437109), StringTable.Lookup(678436924));
        }
        // If the writer lock is not acquired within 5000 ms, ReaderWriterLock throws
        // ApplicationException. The indexer replaces an existing entry with the same key.
        this.rwLock.AcquireWriterLock(5000);
        try
        {
            this.m_data[entryToAdd.GetKey()] = entryToAdd;
        }
        finally
        {
            this.rwLock.ReleaseWriterLock();
        }
    }
}
