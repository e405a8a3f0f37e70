/*
 * Two values, 0 and 1, with Switch00 as the default.
 */
using System.Diagnostics;

internal enum Switch : int {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Switch00 = 0,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Switch01 = 1,
}
