/*
 * Six levels numbered 0 to 5 in rising order, so levels compare with < and >; Level00 is the
 * default value.
 */
using System.Diagnostics;

internal enum LogLevel : int {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Level00 = 0,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Level01 = 1,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Level02 = 2,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Level03 = 3,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Level04 = 4,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Level05 = 5,
}
