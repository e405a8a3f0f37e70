/// <summary>
/// Sequential internal record of two nint values, four ints and a Kind. Fields keep their declared
/// order and are hidden from debugger views.
/// </summary>
internal struct NativeMemoryBlock
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal nint Address;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal nint Data;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal int Size;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal int Capacity;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal int Flags;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal int Version;

    /// <summary>
    /// U4 marshals Kind as a four-byte unsigned integer. In a 64-bit process the offsets run
    /// Address 0, Data 8, the ints 16 to 28 and Kind 32, and the marshalled size rounds up from 36
    /// to 40.
    /// </summary>
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal qso Kind;
}
