/*
 * Groups a handle, several IntPtr fields, a validity flag and integer width, height, stride,
 * offset, length and count. Under the default sequential layout, marshaling keeps the declared
 * field order, so reordering or inserting fields changes the marshaled layout.
 */
using System;
using System.Diagnostics;

internal struct NativeContext
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public SegmentKind Handle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Reserved1;

    /// <summary>
    /// By default, marshaling turns a bool field into a four-byte value rather than one byte, which
    /// affects the offsets of every field after it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsValid;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Reserved2;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Reserved3;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Reserved4;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Width;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Height;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Stride;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Offset;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Length;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Reserved5;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Extra;
}
