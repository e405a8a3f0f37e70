/*
 * Sixteen bytes of state held as two private long fields.
 */
using System.Diagnostics;

internal struct LongPair
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private long first;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private long second;
}
