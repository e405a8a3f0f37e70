/// <summary>
/// Two static readonly integer kinds: None is 0 and Marker is 2.
/// </summary>
internal struct NodeKinds
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public static readonly int None = 0;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public static readonly int Marker = 2;
}
