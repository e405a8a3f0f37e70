/*
 * Four single-bit values, 1, 2, 4 and 8, that combine with bitwise OR into at most 15.
 */
using System.Diagnostics;

internal enum ChannelFlags : int {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Channel00 = 1,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Channel01 = 2,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Channel02 = 4,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Channel03 = 8,
}
