/*
 * A DWF record covering the given offset and length that holds a count and a list of GlyphIndexMap
 * items.
 */
using System.Collections.Generic;

internal sealed class PolylineBuffer : DwfRecordBase
{
    private int count;
    private List<GlyphIndexMap> items = new List<GlyphIndexMap>();

    internal PolylineBuffer(long offset, long length) : base(offset, length)
    {
    }

    public int GetCount()
    {
        return count;
    }

    public GlyphIndexMap[] GetItems()
    {
        // Returns a new array on each call, so callers cannot change the list through it.
        return items.ToArray();
    }
}
