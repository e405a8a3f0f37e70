/*
 * Value type of a start and a length, hidden from debugger display.
 */
using System.Diagnostics;

internal struct RangeSegment
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Start;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Length;
}
