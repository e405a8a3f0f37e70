/*
 * Value type holding three public uint fields, each hidden from debugger variable windows. As a
 * struct it is copied on assignment.
 */
using System.Diagnostics;

internal struct Cursor
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint X;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Y;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Z;
}
