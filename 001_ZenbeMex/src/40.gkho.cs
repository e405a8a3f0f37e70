/*
 * Lays out three FileTimeValue timestamps followed by a NativeHeader4 pointer with one-byte
 * packing, so no padding sits between fields and field order fixes the memory layout. The raw
 * pointer field is what requires the unsafe modifier.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal unsafe struct PackedHeader2
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FileTimeValue CreationTime;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FileTimeValue LastAccessTime;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FileTimeValue LastWriteTime;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public NativeHeader4* Header;
}
