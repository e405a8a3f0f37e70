/// <summary>
/// Three members. Index0 is set to 0, and Index1 and Index2 follow as 1 and 2, so default(Mode2) is
/// Index0.
/// </summary>
internal enum Mode2
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Index0 = 0,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Index1,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Index2
}
