/*
 * Holds a count and an array of float rectangles, plus two flags stored as bits 15 and 14 through
 * the base class's ayyn and ayyp. The count is stored separately and is not taken from the array's
 * length.
 */
using ZenviNor;

internal sealed class RegionRecord2 : ShapeBase3
{
    private int count;
    private RectangleF[] rects;

    public bool IsHidden()
    {
        return ayyn(15);
    }

    public void SetHidden(bool value)
    {
        ayyp(15, value);
    }

    public bool IsLocked()
    {
        return ayyn(14);
    }

    public void SetLocked(bool value)
    {
        ayyp(14, value);
    }

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int value)
    {
        count = value;
    }

    public RectangleF[] GetRects()
    {
        return rects;
    }

    public void SetRects(RectangleF[] value)
    {
        rects = value;
    }
}
