/*
 * Three named modes, 0 to 2; default(ModeKind) is Mode0.
 */
using System.Diagnostics;

internal enum ModeKind
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Mode0 = 0,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Mode1 = 1,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Mode2 = 2
}
