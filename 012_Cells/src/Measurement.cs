/*
 * Value type that pairs an int count with a double, both hidden from debugger views.
 */
using System.Diagnostics;

internal struct Measurement
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Count;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal double Value;
}
