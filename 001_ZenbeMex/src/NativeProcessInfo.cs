/*
 * Sequential record made only of IntPtr fields: handle, ids, priority, flags and exit code,
 * followed by eighteen Reserved slots, so its size tracks process bitness.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct NativeProcessInfo
{
    /// <summary>
    /// Twenty-four IntPtr fields with no padding between them give 192 bytes in a 64-bit process
    /// and 96 bytes in a 32-bit one.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Handle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr ProcessId;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr ThreadId;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr BasePriority;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Flags;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr ExitCode;

    /// <summary>
    /// Keep all eighteen Reserved fields in place and in order: dropping one shrinks the struct by
    /// one pointer and shifts the ones after it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Reserved0;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Reserved1;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Reserved2;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Reserved3;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Reserved4;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Reserved5;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Reserved6;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Reserved7;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Reserved8;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Reserved9;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Reserved10;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Reserved11;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Reserved12;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Reserved13;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Reserved14;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Reserved15;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Reserved16;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Reserved17;
}
