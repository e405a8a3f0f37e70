/*
 * Six phases, Index0 to Index5, with explicit values 0 to 5, so each value equals the number in
 * the member's name.
 */
using ZenbeMex.Reporting;

internal enum Phase
{
    /// <summary>
    /// Index0 = 0 doubles as default(Phase), so a Phase field that is never assigned reads as
    /// Index0.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Index0 = 0,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Index1 = 1,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Index2 = 2,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Index3 = 3,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Index4 = 4,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Index5 = 5
}
