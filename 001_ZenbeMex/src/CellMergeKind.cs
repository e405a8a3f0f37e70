/// <summary>
/// Defines three int-backed values numbered 0 to 2, each marked so debugger variable windows never
/// display it.
/// </summary>
internal enum CellMergeKind : int {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    First = 0,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Second = 1,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    Third = 2,
}
