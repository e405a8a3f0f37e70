/*
 * Value pair of an IStyledChange key and a node; DebuggerBrowsable Never hides both fields from
 * debugger variable views.
 */
using System.Diagnostics;

internal struct NodePair2
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal IStyledChange Key;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal ZenbeMex.Node Node;
}
