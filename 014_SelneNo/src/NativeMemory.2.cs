/*
 * Static helpers over Marshal for unmanaged byte blocks. AllocateNative and AllocateFromBytes
 * return AllocHGlobal pointers that the caller owns and must release with FreeNative. The copy
 * methods move bytes between managed arrays and such blocks.
 */
using System;
using System.Runtime.InteropServices;

internal unsafe sealed class NativeMemory
{
    public unsafe delegate void IntPairAction(int* p0, int* p1);
    public unsafe delegate void BytePairAction(byte* p0, byte* p1);
    public unsafe delegate void LongPairAction(long* p0, long* p1);

    public NativeMemory()
    {
    }

    /// <summary>
    /// The block's contents are not initialized.
    /// </summary>
    public unsafe static byte* AllocateNative(int size)
    {
        IntPtr handle = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);

        return (byte*)(void*)handle;
    }

    public unsafe static void CopyToNative(byte[] source, byte* dest, int startIndex, int size)
    {
        System.Runtime.InteropServices.Marshal.Copy(source, startIndex, (IntPtr)(void*)dest, size);
    }

    public unsafe static void CopyFromNative(byte* source, byte[] dest, int startIndex, int size)
    {
        System.Runtime.InteropServices.Marshal.Copy((IntPtr)(void*)source, dest, startIndex, size);
    }

    public unsafe static byte* AllocateFromBytes(byte[] source)
    {
        IntPtr handle = System.Runtime.InteropServices.Marshal.AllocHGlobal(source.Length);

        System.Runtime.InteropServices.Marshal.Copy(source, 0, handle, source.Length);

        return (byte*)(void*)handle;
    }

    public unsafe static void FreeNative(byte* destPtr)
    {
        System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)(void*)destPtr);
    }

    /// <summary>
    /// Copies one byte at a time from low to high index without bounds checks, so both ranges must
    /// hold size bytes.
    /// </summary>
    public unsafe static void CopyBytes(byte* source, int sourcePos, byte* dest, int destPos, int size)
    {
        for (int i = 0; i < size; i++)
        {
            dest[destPos++] = source[sourcePos++];
        }
    }
}
