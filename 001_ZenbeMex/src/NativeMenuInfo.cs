/// <summary>
/// Value record of a SegmentKind owner, a native handle, validity and checked flags, three
/// pointer-sized coordinates and int flags. Handle, Left, Top and Right are nint, which is 4 bytes
/// in a 32-bit process and 8 bytes in a 64-bit process, so the struct size depends on the process.
/// </summary>
internal struct NativeMenuInfo {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public SegmentKind Owner;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Handle;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsValid;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Left;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Top;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Right;
    /// <summary>
    /// Under default marshaling, bool fields such as IsChecked and IsValid become a 4-byte Win32
    /// BOOL, not a single byte.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsChecked;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Flags;
}
