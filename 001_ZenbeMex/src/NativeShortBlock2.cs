/// <summary>
/// Four public shorts, each followed by a private short, so the public values sit four bytes apart
/// in a 16-byte struct.
/// </summary>
internal struct NativeShortBlock2
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public short First;

    /// <summary>
    /// Without the padding fields, First to Fourth would pack at 0, 2, 4 and 6 and the struct would
    /// shrink to 8 bytes, changing what NativeRecord2.Shorts reads at 60 to 68.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private short padding1;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public short Second;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private short padding2;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public short Third;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private short padding3;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public short Fourth;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private short padding4;
}
