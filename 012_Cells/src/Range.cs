/*
 * Value type of public Start and End ints, each hidden from debugger views.
 */
using System;
using System.Diagnostics;

internal struct Range
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Start;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int End;
}
