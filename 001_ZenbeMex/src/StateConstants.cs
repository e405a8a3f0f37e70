/*
 * Two static readonly ints, 0 and 2, hidden from the debugger's variable windows.
 */
#pragma warning disable SA1122
#pragma warning disable SA1402
using System.Diagnostics;

internal struct StateConstants
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public static readonly int StateInitial = 0;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public static readonly int StateFinal = 2;
}
