/*
 * Thin wrappers over Marshal and Buffer for unmanaged byte memory. Blocks from AllocNative or
 * AllocNativeCopy come from AllocHGlobal and are released with FreeNative. The copy helpers move
 * bytes between managed arrays and such blocks.
 */
using System;
using System.Runtime.InteropServices;

internal sealed unsafe class NativeMemory
{
    public unsafe delegate void LongPointerAction(long* p0, long* p1);
    public unsafe delegate void IntPointerAction(Int32* p0, Int32* p1);
    public unsafe delegate void BytePointerAction(Byte* p0, Byte* p1);

    public static Byte* AllocNative(int size)
    {
        return (Byte*)(void*)Marshal.AllocHGlobal(size);
    }
    public static void CopyToNative(byte[] source, Byte* destination, int startIndex, int length)
    {
        // startIndex indexes the managed array; length bytes go to the start of destination.
        Marshal.Copy(source, startIndex, (IntPtr)destination, length);
    }
    public static void CopyFromNative(Byte* source, byte[] destination, int startIndex, int length)
    {
        // Here startIndex indexes the destination array, and reading begins at source itself.
        Marshal.Copy((IntPtr)source, destination, startIndex, length);
    }
    public static Byte* AllocNativeCopy(byte[] source)
    {
        var destination = Marshal.AllocHGlobal(source.Length);
        Marshal.Copy(source, 0, destination, source.Length);
        return (Byte*)(void*)destination;
    }
    public static void FreeNative(Byte* hHandle)
    {
        Marshal.FreeHGlobal((IntPtr)hHandle);
    }
    public static void CopyMemory(Byte* source, int bufferIndex, Byte* destination, int offset, int bytesToMove)
    {
        // Copies bytesToMove bytes from source plus bufferIndex to destination plus offset,
        // passing the same count as the destination size.
        Buffer.MemoryCopy(&source[bufferIndex], &destination[offset], bytesToMove, bytesToMove);
    }
}
