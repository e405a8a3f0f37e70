/*
 * Value type pairing an int index with a double, hidden from debugger display.
 */
using System.Diagnostics;

internal struct IndexedValue
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Index;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal double Value;
}
