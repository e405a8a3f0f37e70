/*
 * Value record with an owner token, unsigned width, height and spacing, a MouseButtons value named
 * Wrap, and four signed edge coordinates. The edges are int and can be negative, while the size
 * fields are uint and cannot be.
 */
using System.Diagnostics;

internal struct FrameRecord3
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public TokenKind2 Owner;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Width;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Height;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Spacing;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public MouseButtons Wrap;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Left;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Top;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Right;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Bottom;
}
