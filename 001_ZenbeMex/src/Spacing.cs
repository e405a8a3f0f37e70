/// <summary>
/// Only -1 and 4 are named, so default(Spacing), which is 0, matches neither member.
/// </summary>
internal enum Spacing
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Unknown = -1,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Index4 = 0x04
}
