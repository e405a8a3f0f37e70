/// <summary>
/// Three positions, Start = 0, Middle = 1 and End = 2, hidden from debugger windows; Start is the
/// default.
/// </summary>
internal enum PositionKind
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Start = 0,
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Middle,
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    End
}
