/*
 * Holds one static integer that is never assigned in this struct, so it always reads as zero.
 */
using System.Diagnostics;

internal struct ConstantHolder
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly int DefaultCount;
}
