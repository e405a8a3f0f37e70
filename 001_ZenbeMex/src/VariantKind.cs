/// <summary>
/// Three variants with explicit int values, Alpha = 0, Beta = 1 and Gamma = 2, each hidden from
/// debugger windows; Alpha is the default.
/// </summary>
internal enum VariantKind : int
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Alpha = 0,
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Beta = 1,
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Gamma = 2
}
