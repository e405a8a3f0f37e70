/*
 * Numeric codes held in a 16-bit unsigned type, running from 0 up to 65280 with gaps, where two
 * names share one value.
 */
using System.Diagnostics;

/// <summary>
/// With the ushort base every value lies in 0 to 65535; an int outside that range cast to ErrorCode
/// is truncated to its low 16 bits in an unchecked context.
/// </summary>
internal enum ErrorCode : ushort {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code00 = 0,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code01 = 1,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code02 = 2,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code03 = 3,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code04 = 4,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code05 = 5,
    /// <summary>
    /// Code06 is 7, not 6; no member holds 6, so (ErrorCode)6 prints as "6".
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code06 = 7,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code07 = 8,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code08 = 9,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code09 = 10,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code10 = 11,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code11 = 12,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code12 = 13,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code13 = 15,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code14 = 16,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code15 = 20,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code16 = 132,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code17 = 133,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code18 = 140,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code19 = 141,
    /// <summary>
    /// Code20 repeats Code19's value 141, so the two compare equal, cannot both be switch case
    /// labels, and ToString on 141 returns only one of the names.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code20 = 141,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code21 = 142,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code22 = 144,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code23 = 145,
    /// <summary>
    /// Code24 lies far above the other codes but still fits within the ushort range.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Code24 = 65280,
}
