/*
 * Holds the same values as ResultCode plus 1287 at Status10; the two are separate types, so moving
 * a value between them needs an explicit cast, and from Status10 on the names sit one place later
 * than in ResultCode.
 */
using System.Diagnostics;

internal enum StatusCode2 : int {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Status00 = 0,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Status01 = 1280,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Status02 = 1281,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Status03 = 1282,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Status04 = 1283,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Status05 = 1284,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Status06 = 1285,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Status07 = 1286,
    /// <summary>
    /// Status08 and Status09 repeat 1286, and Status12 repeats Status11's 32817; ToString on either
    /// value returns only one of the matching names.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Status08 = 1286,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Status09 = 1286,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Status10 = 1287,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Status11 = 32817,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Status12 = 32817,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Status13 = 32869,
}
