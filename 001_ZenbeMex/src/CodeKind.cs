/// <summary>
/// Six named codes: Code0 is 0 and the rest run from 1280 to 1285, with the members from Code1282
/// on each taking the previous value plus one; Code0 is the default.
/// </summary>
internal enum CodeKind
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Code0 = 0,
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Code1280 = 1280,
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Code1281 = 1281,
    /// <summary>
    /// Implicit from here on, so Code1282 is 1282 and Code1285 is 1285; inserting a member above
    /// would shift all of them.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Code1282,
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Code1283,
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Code1284,
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Code1285
}
