/*
 * Three priorities numbered 0 to 2, with Priority00 as the default value.
 */
using System.Diagnostics;

internal enum PriorityLevel : int {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Priority00 = 0,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Priority01 = 1,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Priority02 = 2,
}
