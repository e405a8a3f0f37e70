/*
 * Two values, 1 and 2; zero, the default, has no name.
 */
using System.Diagnostics;

internal enum Mode : int {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Mode01 = 1,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Mode02 = 2,
}
