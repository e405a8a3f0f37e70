/*
 * Mutable value record holding a signed position, an unsigned size, a native pointer-sized handle,
 * an integer mode and a nested block of flag bytes. Every field is hidden from the debugger.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

internal struct DrawingRecord
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Left;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Top;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Width;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Height;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Handle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Mode;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public DrawingRecord.OverlayFlags Flags;

    /// <summary>
    /// Explicit layout puts First at byte 0 and Last at byte 31. The nested struct therefore spans
    /// at least 32 bytes, and bytes 1 through 30 have no named field.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct OverlayFlags
    {
        [FieldOffset(0)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public byte First;
        [FieldOffset(31)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public byte Last;
    }
}
