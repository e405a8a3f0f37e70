/// <summary>
/// Three levels, Low = 0, Mid = 1 and High = 2, so &lt; and &gt; comparisons follow that order.
/// </summary>
internal enum LevelKind
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Low,
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Mid,
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    High
}
