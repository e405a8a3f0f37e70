/*
 * Seven single-bit values, 1 through 64, that combine with bitwise OR; all seven set together give
 * 127.
 */
using System.Diagnostics;

/// <summary>
/// No member is zero, so default(AccessFlags) has no name of its own.
/// </summary>
internal enum AccessFlags : int {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Flag00 = 1,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Flag01 = 2,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Flag02 = 4,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Flag03 = 8,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Flag04 = 16,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Flag05 = 32,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Flag06 = 64,
}
