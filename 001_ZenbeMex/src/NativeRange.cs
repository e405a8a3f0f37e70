/*
 * Holds a handle, a base pointer, an open flag, and low, high and count values. Count is also
 * IntPtr, so all three of those values and the struct size change with process bitness.
 */
using System;
using System.Diagnostics;

internal struct NativeRange
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public SegmentKind Handle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Base;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsOpen;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Low;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr High;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Count;
}
