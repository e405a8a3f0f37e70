/*
 * Describes a buffer by kind, unsigned width and height, format, stride and size. Three private
 * byte fields sit between the format and the stride; they cannot be set from outside but still
 * take space in the struct.
 */
using System.Diagnostics;

internal struct NativeBuffer
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public TokenKind2 Kind;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Width;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Height;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public EventKind2 Format;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte Reserved1;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte Reserved2;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte Reserved3;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Stride;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Size;
}
