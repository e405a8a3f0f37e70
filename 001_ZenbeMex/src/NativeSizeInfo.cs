/*
 * Shares its first five fields with NativeRectInfo, then ends with three ints instead of Right.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct NativeSizeInfo
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public NativeHandle4 Style;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Parent;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsVisible;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Left;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Top;

    /// <summary>
    /// X, Y and Flags are four-byte ints, unlike the pointer-sized fields before them, so their
    /// size stays fixed across bitness.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int X;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Y;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Flags;
}
