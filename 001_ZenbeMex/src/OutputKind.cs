/*
 * Declares a two-member enum whose members are marked never to display in the debugger.
 */
using System.Diagnostics;

internal enum OutputKind
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Standard,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Alternate
}
