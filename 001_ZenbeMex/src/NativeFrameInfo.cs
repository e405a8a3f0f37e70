/*
 * Frame record laid out for interop in declaration order, so moving, adding or removing a field
 * shifts every later field's offset.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct NativeFrameInfo
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public NativeHandle4 Style;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Parent;

    /// <summary>
    /// Default struct marshaling turns bool into a four-byte value, not one byte; IsActive below is
    /// marshaled the same way.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsVisible;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Left;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Top;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Right;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsActive;
}
