using System.Collections.Generic;


internal sealed class OffsetIndex
{
    internal OffsetIndex()
    {
        mEntries = new Dictionary<ulong, long>();
    }

    /// <summary>
    /// Returns the number of entries in the index.
    /// </summary>
    internal long GetCount()
    {
        // The dictionary count is returned widened to long.
        return mEntries.Count;
    }

    /// <summary>
    /// Adds a list of items to the index.
    /// </summary>
    internal void RegisterAll(List<RecordItem> runs)
    {
        // Existing keys keep their values, so the first run registered for a position wins.
        foreach (RecordItem run in runs)
            Register(run, false);
    }

    internal void MergeFrom(OffsetIndex other)
    {
        // Entries already present keep their own values; the other index is not modified.
        foreach (KeyValuePair<ulong, long> item in other.mEntries)
        {
            if (!this.mEntries.ContainsKey(item.Key))
                this.mEntries.Add(item.Key, item.Value);
        }
    }

    /// <summary>
    /// Updates the index with a single item.
    /// </summary>
    internal void Register(RecordItem run, bool replaceExisting)
    {
        ulong indexes = MakeKey(run.brlu(), run.brlv());
        // -1 marks a run registered without a value. GetValueOrMissing returns -2 when no run was
        // registered at that position.
        long value = run.brly() ? run.brlw() : -1;

        if (replaceExisting)
            mEntries[indexes] = value;
        else
        {
            if (!mEntries.ContainsKey(indexes))
                mEntries.Add(indexes, value);
        }
    }

    /// <summary>
    /// Clears all data in the index.
    /// </summary>
    internal void Clear()
    {
        mEntries.Clear();
    }

    /// <summary>
    /// Simpler overload where only the paragraph index is specified.
    /// </summary>
    internal long GetValue(long paragraphIndex)
    {
        // Paragraph-only lookups use run index 0.
        return GetValueOrMissing(paragraphIndex, 0);
    }

    internal bool Contains(long paragraphIndex)
    {
        return ContainsPair(paragraphIndex, 0);
    }

    internal bool ContainsPair(long paragraphIndex, long runIndex)
    {
        ulong key = MakeKey(paragraphIndex, runIndex);
        return mEntries.ContainsKey(key);
    }

    internal long GetValueOrMissing(long paragraphIndex, long runIndex)
    {
        ulong key = MakeKey(paragraphIndex, runIndex);
        if (mEntries.ContainsKey(key))
            return mEntries[key];

        return -2;
    }

    /// <summary>
    /// Combines the paragraph and run indexes into one value used as the dictionary key.
    /// </summary>
    private ulong MakeKey(long paragraphIndex, long runIndex)
    {
        // Example: paragraph 3, run 42 gives 300042. Run indexes must stay below 100000, or keys
        // overlap the next paragraph.
        return (ulong)(paragraphIndex * 100000L + runIndex);
    }

    private readonly Dictionary<ulong, long> mEntries;
}
