/*
 * Sequential window record: style, parent and visibility as in the other native records, then an
 * owner pointer, four pointer-sized edges, six int sizes and an enabled flag.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct NativeWindowInfo
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public NativeHandle4 Style;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Parent;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsVisible;

    /// <summary>
    /// Owner sits between IsVisible and Left, so Left and the later edges lie one pointer further
    /// in than in NativeRectInfo; the two records are not interchangeable.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Owner;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Left;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Top;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Right;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Bottom;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int X;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Y;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Width;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Height;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int MinWidth;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int MinHeight;

    /// <summary>
    /// Marshaled as four bytes; after six ints it ends four bytes past a pointer boundary, so a
    /// 64-bit process adds four bytes of trailing padding.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsEnabled;
}
