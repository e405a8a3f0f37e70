internal partial struct Layout2
{
    /// <summary>
    /// default(Layout2) leaves Kind and every other field at zero.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public Layout2.Extent Kind;
    
    /// <summary>
    /// Width, Height and Depth are uint, so they cannot hold negative sizes. Subtracting past zero
    /// wraps around to a large value unless the code runs in a checked context.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public uint Width;
    
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public uint Height;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public uint Depth;

    /// <summary>
    /// OffsetX and OffsetY are signed int, unlike the sizes, so an offset can be negative.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public int OffsetX;
    
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public int OffsetY;
}
