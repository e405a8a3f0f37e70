/// <summary>
/// Three stages, Initial = 0, Running = 1 and Final = 2, hidden from debugger windows; Initial is
/// the default.
/// </summary>
internal enum ProcessStage
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Initial,
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Running,
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Final
}
