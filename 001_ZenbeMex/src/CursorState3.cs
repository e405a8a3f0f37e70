/*
 * Mutable holder for an integer index and a PointF position, set and read through internal
 * accessors with no checks.
 */
using System.Drawing;

internal class CursorState3
{
    private int index;

    private PointF position;

    public CursorState3()
    {
    }

    internal int GetIndex()
    {
        return this.index;
    }

    internal void SetIndex(int x)
    {
        this.index = x;
    }

    internal PointF GetPosition()
    {
        return this.position;
    }

    internal void SetPosition(PointF x)
    {
        this.position = x;
    }
}
