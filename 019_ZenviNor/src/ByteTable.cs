/*
 * Maps integer indexes to byte arrays for a registry, and entries come in two ways: AddEntry
 * stores bytes under an index the caller gives, without looking for duplicates, while Intern
 * reuses the index of an entry whose bytes match and otherwise allocates a new one. Lookups in
 * both directions scan the list linearly. WriteEntries later emits every entry, in insertion
 * order, as an element carrying its index and its Base64 text, but only when the registry is a
 * StreamRenderContext.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Stores byte arrays under integer indexes, reusing the index of an already stored array with the
/// same contents.
/// </summary>
internal sealed class ByteTable
{
    private EntityRegistryBase registry;
    private List<ByteTable.IndexedEntry> entries = new List<ByteTable.IndexedEntry>();
    /// <summary>
    /// Fresh indexes start at 1 and are moved past any explicit index given to AddEntry, so
    /// later ones do not coincide with it.
    /// </summary>
    private int nextIndex = 1;

    public ByteTable(EntityRegistryBase registry)
    {
        this.registry = registry;
    }

    public void AddEntry(int index, byte[] data)
    {
        this.entries.Add(new ByteTable.IndexedEntry(index, data));
        // Example: with nextIndex at 1, AddEntry(5, ...) moves it to 6, so the next new array
        // passed to Intern gets 6; a smaller explicit index such as 3 leaves it unchanged.
        if (index >= this.nextIndex)
            this.nextIndex = index + 1;
    }

    /// <summary>
    /// Returns the existing index when an entry's bytes match, otherwise appends under the next
    /// free index.
    /// </summary>
    public int Intern(byte[] data)
    {
        ByteTable.IndexedEntry entry;
        if (this.TryFind(data, out entry))
            return entry.GetIndex();
        int index = this.nextIndex;
        this.nextIndex = index + 1;
        entry = new ByteTable.IndexedEntry(index, data);
        this.entries.Add(entry);
        return entry.GetIndex();
    }

    public byte[] GetBytes(int index)
    {
        ByteTable.IndexedEntry entry;
        if (this.TryFind(index, out entry))
            return entry.GetData();
        // An unknown index is reported as an error rather than as a null result.
        throw new ArgumentException(string.Format(ResourceStrings2.GetString(-922774953), (object)index));
    }

    /// <summary>
    /// Matches on hash first, then compares the bytes themselves.
    /// </summary>
    private bool TryFind(byte[] data, out ByteTable.IndexedEntry result)
    {
        int hash = ByteTable.ComputeHash(data);
        foreach (ByteTable.IndexedEntry entry in this.entries)
        {
            // The hash only filters; ArrayEquals decides equality, so arrays with colliding hashes
            // are never merged. Entries stored with null data never match.
            if (entry.GetHash() != hash || entry.GetData() == null || !ArrayHelper.ArrayEquals(entry.GetData(), data))
                continue;
            result = entry;
            return true;
        }

        result = null;
        return false;
    }

    private bool TryFind(int index, out ByteTable.IndexedEntry result)
    {
        foreach (ByteTable.IndexedEntry entry in this.entries)
        {
            // If two entries share an index, the one added first is returned, because the scan
            // stops at the first match.
            if (entry.GetIndex() != index)
                continue;
            result = entry;
            return true;
        }

        result = null;
        return false;
    }

    private static int ComputeHash(byte[] data)
    {
        // The lookup key and each entry's stored hash come from this same Guid conversion, so the
        // two can be compared.
        return GuidReader.ToGuid(data).GetHashCode();
    }

    internal void WriteEntries()
    {
        // Nothing is written for an empty table or when the registry is not a StreamRenderContext.
        if (this.entries.Count == 0)
            return;
        StreamRenderContext context = (object)this.registry as StreamRenderContext;
        if (context == null)
            return;
        context.GetLayerRenderer().StartElement(ResourceStrings2.GetString(-923386301));
        foreach (ByteTable.IndexedEntry entry in this.entries)
        {
            context.GetLayerRenderer().StartElement(ResourceStrings2.GetString(-923304311));
            context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-923390562), entry.GetIndex());
            string text = Convert.ToBase64String(entry.GetData());
            context.GetLayerRenderer().WriteText(text);
            context.GetLayerRenderer().EndElement();
        }

        context.GetLayerRenderer().EndElement();
    }

    private sealed class IndexedEntry
    {
        private readonly int index;
        private readonly int hash;
        private readonly byte[] data;

        public IndexedEntry(int index, byte[] data)
        {
            this.index = index;
            this.data = data;
            // Null data leaves the hash at its default of 0.
            if (data != null)
                this.hash = ByteTable.ComputeHash(data);
        }

        public int GetHash()
        {
            return this.hash;
        }

        public int GetIndex()
        {
            return this.index;
        }

        public byte[] GetData()
        {
            return this.data;
        }
    }
}
