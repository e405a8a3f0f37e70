/// <summary>
/// Three tiers. Index0 is 0, and Index1 and Index2 follow implicitly as 1 and 2, so default(Tier)
/// is Index0.
/// </summary>
internal enum Tier
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Index0 = 0,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Index1,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Index2
}
