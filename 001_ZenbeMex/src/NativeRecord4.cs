/*
 * Pairs an integer kind with a kaj value, plus a private integer field that cannot be set from
 * outside.
 */
using System.Diagnostics;

internal struct NativeRecord4
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Kind;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public kaj Value;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int Reserved;
}
