/*
 * Lays out a length, reference, handle and flags for interop; StructSize caches Marshal.SizeOf
 * once.
 */
#pragma warning disable 0649
struct NativeHeader2
{
    public int Length;
    public InteropRef Reference;
    public System.IntPtr Handle;
    public int Flags;
    public static readonly int StructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(NativeHeader2));
}
#pragma warning restore 0649
