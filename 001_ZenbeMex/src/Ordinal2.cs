/// <summary>
/// Unknown is -1, and Index0 through Index6 cover 0 to 6.
/// </summary>
internal enum Ordinal2
{
    /// <summary>
    /// default(Ordinal2) is 0, which is Index0, so an unassigned value reads as Index0 rather than
    /// Unknown.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Unknown = -1,

    /// <summary>
    /// Index0 has no initializer, so it takes Unknown's -1 plus one, which is 0. Moving it or
    /// changing Unknown would change its value, unlike the later members, which are set explicitly.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Index0,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Index1 = 1,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Index2 = 2,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Index3 = 3,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Index4 = 4,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Index5 = 5,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Index6 = 6
}
