/*
 * Holds the state that NativeCallback2 receives by reference: a handle, data, context and callback
 * pointers, a mode byte, options and a flag. Because it is passed by ref, changes made by the
 * callback are visible to the caller.
 */
using System;
using System.Diagnostics;

internal struct NativeCallbackState
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public SegmentKind Handle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Data;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Context;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Callback;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Mode;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public urj Options;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flag;
}
