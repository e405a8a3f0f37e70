/*
 * Value range over a ShapeStyleBase from Start to End; debugger views hide all three fields.
 */
using System.Diagnostics;

internal struct ParsedRange
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ShapeStyleBase Source;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Start;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int End;
}
