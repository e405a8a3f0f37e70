/*
 * Holds a count and an array of rectangles as two independently settable fields. The setters do
 * not tie the count to the array's length.
 */
using ZenviNor;

internal sealed class RectangleCollection : ByteBufferBase
{
    private int count;

    private Rectangle[] rects;

    public int GetIndex()
    {
        return count;
    }

    public void SetIndex(int value)
    {
        count = value;
    }

    public Rectangle[] GetRects()
    {
        return rects;
    }

    public void SetRects(Rectangle[] value)
    {
        rects = value;
    }
}
