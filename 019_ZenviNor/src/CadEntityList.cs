/*
 * Keeps BoxMetrics entries in insertion order and lets callers add, count, fetch by index and
 * enumerate them.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class CadEntityList : IEnumerable<BoxMetrics>, IEnumerable
{
    private List<BoxMetrics> entries;

    public CadEntityList()
    {
        entries = new List<BoxMetrics>();
    }

    /// <summary>
    /// Returns null for an empty list or an out-of-range index instead of throwing; with 3 entries,
    /// index 3 or -1 gives null.
    /// </summary>
    public BoxMetrics GetEntryAt(int index)
    {
        if (entries.Count <= 0)
        {
            return null;
        }

        if (index < 0 || index >= entries.Count)
        {
            return null;
        }

        return entries[index];
    }

    public int GetEntryCount()
    {
        return entries.Count;
    }

    /// <summary>
    /// Accepts null and duplicate entries, since the list does not check for them.
    /// </summary>
    public void AddEntry(BoxMetrics entry)
    {
        entries.Add(entry);
    }

    /// <summary>
    /// Adding entries while this enumerator is in use makes the List enumerator throw
    /// InvalidOperationException.
    /// </summary>
    public IEnumerator<BoxMetrics> GetEnumerator()
    {
        return entries.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return entries.GetEnumerator();
    }
}
