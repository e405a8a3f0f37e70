using System;

/// <summary>
/// Native information filled in by the operating system once per process.
/// </summary>
internal struct NativeBitmapInfo
{
    public static readonly NativeBitmapInfo Default;

    public BitmapHeaderData Header;
    public uint Flags;
    public IntPtr DataPointer;
    public IntPtr BufferLength;
    public IntPtr Capacity;
    public uint Width;
    public uint Height;
    public uint Stride;
    public ushort BitsPerPixel;
    public ushort Channels;

    static NativeBitmapInfo()
    {
        // The default is filled once by a native call in the static constructor, before the
        // struct's first use.
        KernelInterop.GetSystemInfo(out Default);
    }
}
