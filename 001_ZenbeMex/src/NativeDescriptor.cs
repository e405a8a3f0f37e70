/*
 * Gathers a handle, base, data, context, callback, source and target pointers, type and geometry
 * integers, an nhg format and a CallbackInfo. It also carries ownership, lock and share flags and
 * a version number. Under sequential layout the declared order is the marshaled order, so changing
 * it moves every later field.
 */
using System;
using System.Diagnostics;

internal struct NativeDescriptor
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public SegmentKind Handle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Base;

    /// <summary>
    /// IsOwned, IsLocked and IsShared are bools, each marshaled as four bytes by default, which
    /// shifts the offsets of the fields that follow.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsOwned;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Data;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Context;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Callback;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Source;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Target;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Type;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Width;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Height;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Stride;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nhg Format;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public CallbackInfo Info;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsLocked;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsShared;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Version;
}
