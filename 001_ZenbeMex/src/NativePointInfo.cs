/*
 * Int kind then pointer-sized handle; in a 64-bit process padding puts Handle at offset 8, making
 * 16 bytes.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct NativePointInfo
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Kind;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Handle;
}
