/*
 * Bundles an index, a kaj owner, a Guid identifier and a marker character into one value type. The
 * private integer field cannot be set from outside the struct, but it still takes up space in it.
 */
using System;
using System.Diagnostics;

internal struct CursorState2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Index;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public kaj Owner;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int Reserved;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Guid Identifier;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public char Marker;
}
