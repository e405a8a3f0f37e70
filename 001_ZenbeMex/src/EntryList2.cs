/*
 * A read-only-to-callers list of IElementMapper items: entries are added internally, and read by
 * index, by count or by enumeration in insertion order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class EntryList2 : IEnumerable<IElementMapper>, IEnumerable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal IElementMapper this[int index]
    {
        get
        {
            // Indexing outside 0 to GetCount() minus 1 throws ArgumentOutOfRangeException from the
            // underlying List.
            return items[index];
        }
    }
    
    public EntryList2()
    {
    }
    
    internal void Add(IElementMapper item)
    {
        items.Add(item);
    }
    public IEnumerator<IElementMapper> GetEnumerator()
    {
        return items.GetEnumerator();
    }
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
    internal int GetCount()
    {
        return items.Count;
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<IElementMapper> items = new List<IElementMapper>();
}
