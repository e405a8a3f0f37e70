/// <summary>
/// Seven members, Index0 to Index6, with values 0 to 6. Only Index1 relies on implicit numbering.
/// </summary>
internal enum Weekday
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Index0 = 0,

    /// <summary>
    /// Index1 has no initializer, so it takes Index0 plus one, which is 1. The rest are written
    /// explicitly in hex, 0x02 to 0x06, which equal 2 to 6.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Index1,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Index2 = 0x02,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Index3 = 0x03,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Index4 = 0x04,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Index5 = 0x05,

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    Index6 = 0x06
}
