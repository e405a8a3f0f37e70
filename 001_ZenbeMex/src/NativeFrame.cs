/*
 * Holds a segment kind, a base pointer and three edge pointers, integer width, height, depth,
 * flags and mode, and active and dirty flags.
 */
using System;
using System.Diagnostics;

internal struct NativeFrame
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public SegmentKind Kind;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Base;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsActive;

    /// <summary>
    /// Left, Top and Right are IntPtr, so each takes four bytes in a 32-bit process and eight in a
    /// 64-bit one, and their offsets move with them.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Left;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Top;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Right;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Width;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Height;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Depth;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Flags;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Mode;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsDirty;
}
