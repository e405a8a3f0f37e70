/*
 * Stores a rectangle array and splits an inherited 16-bit value: the top bit (32768) is the flag
 * and the low 15 bits are the value.
 */
using ZenviNor;

internal sealed class RectangleHeader : ContextBase3
{
    private Rectangle[] _rectangles;

    public bool IsFlagSet()
    {
        return (__nfba273c113f03ce6b88a7224() & 32768) > 0;
    }

    public short GetValueBits()
    {
        return (short)(__nfba273c113f03ce6b88a7224() & 32767);
    }

    public Rectangle[] GetRectangles()
    {
        return _rectangles;
    }

    public void SetRectangles(Rectangle[] rectangles)
    {
        _rectangles = rectangles;
    }
}
