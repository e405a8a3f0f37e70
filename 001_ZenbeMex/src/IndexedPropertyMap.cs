/*
 * Maps an integer index to an entry holding a chart frame; Get falls back to a fresh empty frame,
 * and Clone copies the entries one by one.
 */
using System.Collections.Generic;

internal sealed class IndexedPropertyMap
{
    public IndexedPropertyMap()
    {
    }

    internal IndexedPropertyMap Clone()
    {
        IndexedPropertyMap clone = new IndexedPropertyMap();
        NodeList2<IndexedEntry>.NodeEnumerator enumerator = mEntries.GetEntryEnumerator();
        while (enumerator.MoveNext())
        {
            IndexedEntry entry = enumerator.GetCurrentValue();
            // Each entry is cloned under its own key, so the copy shares no entries with the
            // original.
            clone.mEntries[enumerator.GetCurrentKey()] = entry.Clone();
        }
        return clone;
    }

    internal void Set(int index, ChartFrame frame)
    {
        mEntries[index] = new IndexedEntry(index, frame);
    }

    internal ChartFrame Get(int index)
    {
        IndexedEntry entry = mEntries[index];
        if (entry == null)
            return new ChartFrame();

        return entry.GetFrame();
    }

    internal IEnumerable<IndexedEntry> GetEntries()
    {
        return mEntries.GetValues();
    }

    internal int GetCount()
    {
        return mEntries.GetCount();
    }

    private readonly NodeList2<IndexedEntry> mEntries = new NodeList2<IndexedEntry>();
}
