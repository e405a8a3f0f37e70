/*
 * Holds four signed 64-bit edges (left, top, right and bottom) and offers a field-wise copy
 * constructor.
 */
using System.Diagnostics;

internal struct Int64Quad
{
    /// <summary>
    /// Each field carries this attribute, so the debugger's variable views show no fields for the
    /// struct.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public long Left;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public long Top;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public long Right;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public long Bottom;

    public Int64Quad(long left, long top, long right, long bottom)
    {
        Left = left;
        Top = top;
        Right = right;
        Bottom = bottom;
    }

    public Int64Quad(Int64Quad other)
    {
        Left = other.Left;
        Top = other.Top;
        Right = other.Right;
        Bottom = other.Bottom;
    }
}
