/*
 * Value type grouping three side values of their own types with an unsigned width, all hidden from
 * the debugger.
 */
using System.Diagnostics;

internal struct CellBorderSet
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uzw Top;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public kik Left;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public dij Right;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Width;
}
