/*
 * Integer zoom plus two pointer-sized native values, a handle and a context.
 */
using System.Diagnostics;

internal struct ViewportInfo
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Zoom;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Handle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Context;
}
