/*
 * Sequential record beginning with the same five fields as NativeSizeInfo, followed by thirty-two
 * separate byte fields, Flag0 through Flag31, that together form one contiguous 32-byte run.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct NativeTextInfo
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public NativeHandle4 Style;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Parent;

    /// <summary>
    /// Default marshaling makes this bool four bytes, so the pointer-sized Left after it may get
    /// padding in front of it in a 64-bit process.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsVisible;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Left;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Top;

    /// <summary>
    /// Bytes need only one-byte alignment, so Flag0 follows Top with no gap and Flag0 to Flag31
    /// pack into 32 consecutive bytes.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag0;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag1;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag2;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag3;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag4;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag5;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag6;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag7;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag8;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag9;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag10;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag11;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag12;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag13;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag14;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag15;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag16;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag17;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag18;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag19;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag20;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag21;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag22;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag23;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag24;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag25;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag26;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag27;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag28;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag29;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag30;

    /// <summary>
    /// Top ends on a pointer boundary and 32 is a multiple of eight, so the flags end on one too;
    /// adding or removing a flag changes the size by one byte and can add trailing padding.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag31;
}
