/*
 * Holds a cell's mode, target, source and an offset with a length as plain value fields; being a
 * struct, it is copied on assignment, so changes to a copy never reach the original.
 */
using System.Diagnostics;

internal struct CellState
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal short Mode;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal CellTarget Target;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ushort reserved;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal CellSource Source;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Offset;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Length;
}
