/*
 * Mutable value type holding seven unsigned header values and an unmanaged palette pointer. Every
 * field is hidden from debugger variable views. Nothing here allocates, checks or frees the memory
 * that Palette points at.
 */
using System.Diagnostics;

internal struct BitmapHeader
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Width;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Height;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Planes;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint BitCount;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Compression;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint SizeImage;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Resolution;

    /// <summary>
    /// This is a raw pointer, so any read or write of it must happen in an unsafe context.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public unsafe uint* Palette;
}
