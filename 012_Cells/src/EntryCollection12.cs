/*
 * Stores ArchiveEntry items in the CollectionBase inner list, appending at the end and reading
 * them back by position, and each add returns the new item's zero-based index. Cursor and Revision
 * are plain integers behind getter and setter pairs that do no checks.
 */
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class EntryCollection12 : CollectionBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Cursor;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Revision;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ArrayList BackingList;

    public int GetCursor()
    {
        return Cursor;
    }

    public void SetCursor(int value)
    {
        Cursor = value;
    }

    public int GetRevision()
    {
        return Revision;
    }

    public void SetRevision(int value)
    {
        Revision = value;
    }

    [IndexerName("cdnz")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ArchiveEntry this[int index]
    {
        get
        {
            // An index outside 0 to Count-1 throws ArgumentOutOfRangeException from the inner
            // list.
            return (ArchiveEntry)InnerList[index];
        }
    }

    public int AddNamedEntry(string name)
    {
        ArchiveEntry number = new ArchiveEntry();
        number.aeev = name;
        InnerList.Add(number);
        // Adding straight to InnerList skips CollectionBase's OnInsert hooks, so with two items
        // already stored this returns 2.
        return InnerList.Count - 1;
    }

    internal int AddEntry(ArchiveEntry entry)
    {
        InnerList.Add(entry);
        return InnerList.Count - 1;
    }
}
