/// <summary>
/// Explicit eight-byte record: a short Kind at 0, no field over bytes 2 and 3, then Integer and
/// Boolean overlapping at offset 4.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
internal struct NativeVariant
{
    [System.Runtime.InteropServices.FieldOffset(0)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public short Kind;

    [System.Runtime.InteropServices.FieldOffset(4)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Integer;

    /// <summary>
    /// On little-endian hardware Boolean shares byte 4 with the low byte of Integer, so Integer 1
    /// reads as true and Integer 256 as false. A write to Boolean leaves the upper three bytes of
    /// Integer as they were.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(4)]
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool Boolean;
}
