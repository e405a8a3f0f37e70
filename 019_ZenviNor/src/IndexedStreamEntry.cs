/*
 * Extends CaseInsensitiveKey with a page index that is fixed at construction and returned by
 * GetPageIndex, widened to long.
 */
using System.Runtime.CompilerServices;

internal sealed class IndexedStreamEntry : CaseInsensitiveKey
{
    private int pageIndex;

    public IndexedStreamEntry(int index, string name, StreamSourceBase source, long position)
        : base(name, source, position)
    {
        pageIndex = index;
    }

    public long GetPageIndex()
    {
        return pageIndex;
    }
}
