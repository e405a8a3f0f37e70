/*
 * Holds an integer cell position. The constructor stores its width and height arguments in x and
 * y; the position converts to an IntPoint and formats both coordinates between table strings.
 */
using System.Diagnostics;

internal struct CellPosition
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int x;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int y;

    internal CellPosition(int width, int height)
    {
        x = width;
        y = height;
    }

    internal IntPoint ToPoint()
    {
        return new IntPoint(x, y);
    }

    public override string ToString()
    {
        return StringTable.GetString(1246020860) + x.ToString() + StringTable.GetString(1247083913) + y.ToString() + StringTable.GetString(1247083896);
    }
}
