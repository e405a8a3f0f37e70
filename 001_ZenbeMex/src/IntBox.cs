/*
 * Four signed integer rectangle edges. No member computes a width or height from them.
 */
using System.Diagnostics;

internal struct IntBox
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Left;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Top;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Right;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Bottom;
}
