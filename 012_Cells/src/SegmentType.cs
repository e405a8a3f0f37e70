/*
 * A value type that stores four integer edges, left, top, right and bottom, exactly as they are
 * passed to its constructor.
 */
using System.Diagnostics;

internal struct SegmentType
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Left;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Top;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Right;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Bottom;
    internal SegmentType(int left, int top, int right, int bottom)
    {
        this.Left = left;
        this.Top = top;
        this.Right = right;
        this.Bottom = bottom;
    }
}
