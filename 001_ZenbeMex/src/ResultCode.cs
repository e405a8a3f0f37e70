/*
 * Result codes where zero stands apart and the rest fall in two bands, 1280 to 1286, then 32817
 * and 32869.
 */
using System.Diagnostics;

internal enum ResultCode : int {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Result00 = 0,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Result01 = 1280,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Result02 = 1281,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Result03 = 1282,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Result04 = 1283,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Result05 = 1284,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Result06 = 1285,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Result07 = 1286,
    /// <summary>
    /// Result08 and Result09 repeat Result07's 1286, and Result11 repeats Result10's 32817; names
    /// sharing a value compare equal, cannot both be switch case labels, and ToString gives only
    /// one of them.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Result08 = 1286,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Result09 = 1286,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Result10 = 32817,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Result11 = 32817,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Result12 = 32869,
}
