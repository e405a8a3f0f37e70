/// <summary>
/// Explicit-layout record with fixed offsets: a gmy Kind at 0, byte Level at 2, one flag at 3, four
/// shorts from 4 to 11, four flags from 12 to 15, and two overlapping views at 56. No field covers
/// bytes 16 to 55, and every field is hidden from debugger views.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
internal struct NativeRecord2
{
    [System.Runtime.InteropServices.FieldOffset(0)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public gmy Kind;

    /// <summary>
    /// Level starts at offset 2, so Kind must fit in two bytes or it shares bytes with Level.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(2)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Level;

    /// <summary>
    /// U1 keeps the flag to one byte; a default four-byte BOOL at offset 3 would span bytes 3 to 6
    /// and cover First and Second.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(3)]
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsEnabled;

    /// <summary>
    /// The four shorts sit back to back, two bytes each: First at 4, Second at 6, Third at 8 and
    /// Fourth at 10.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(4)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public short First;

    [System.Runtime.InteropServices.FieldOffset(6)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public short Second;

    [System.Runtime.InteropServices.FieldOffset(8)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public short Third;

    [System.Runtime.InteropServices.FieldOffset(10)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public short Fourth;

    /// <summary>
    /// Each flag from 12 to 15 relies on U1 for the same one-byte width, which ends the header at
    /// 16.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(12)]
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsVisible;

    [System.Runtime.InteropServices.FieldOffset(13)]
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsLocked;

    [System.Runtime.InteropServices.FieldOffset(14)]
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsHidden;

    [System.Runtime.InteropServices.FieldOffset(15)]
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsReadOnly;

    /// <summary>
    /// Payload and Shorts both start at 56, so a write through either changes what the other reads.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(56)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public NativeShortBlock Payload;

    /// <summary>
    /// Through Shorts, First is at 56, Second at 60, Third at 64 and Fourth at 68, because
    /// NativeShortBlock2 pads each short to four bytes.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(56)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public NativeShortBlock2 Shorts;
}
