/*
 * Value pair of a start and an end RangePoint, copied on assignment.
 */
using System.Diagnostics;

internal struct RangePair
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public RangePoint Start;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public RangePoint End;
}
