/*
 * Interop struct laid out sequentially with 4-byte packing, with Owner marshalled as an IUnknown
 * pointer.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4)]
internal struct StorageMedium
{
    public uint Flags;
    public nint Handle;
    [MarshalAs(UnmanagedType.IUnknown)]
    public object Owner;
}
