/// <summary>
/// Sequential record of rds, nck, jnq and jrq fields, a byte, a ByteBlock32 and two ints, in
/// declared order and hidden from debugger views.
/// </summary>
internal struct NativeParagraphState
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public rds Font;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nck Border;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public jnq Shading;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public jrq Spacing;

    /// <summary>
    /// Alignment is one byte, and whatever follows starts at its own natural alignment, so padding
    /// bytes can come after it.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Alignment;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public ByteBlock32 Tabs;

    /// <summary>
    /// Indent and LineHeight each start at a multiple of four.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Indent;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int LineHeight;
}
