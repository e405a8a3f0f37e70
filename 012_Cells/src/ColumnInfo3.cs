/*
 * Value type pairing an int Id with a Name, both hidden from the debugger's view.
 */
using System.Diagnostics;

internal struct ColumnInfo3
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Id;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal string Name;
}
