/// <summary>
/// Two options: Option0 is set to 0, and Option1 follows it implicitly as 1.
/// </summary>
internal enum Choice
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Option0 = 0,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Option1
}
