/// <summary>
/// Two members with implicit values 0 and 1; State0 is the default.
/// </summary>
internal enum StateKind
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    State0,
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    State1
}
