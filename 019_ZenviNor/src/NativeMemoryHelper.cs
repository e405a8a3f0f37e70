/*
 * Allocates an unmanaged block of v1 bytes plus v2 MiB with Marshal.AllocHGlobal, then frees it in
 * finally, so nothing stays allocated.
 */
using System;
using System.Runtime.InteropServices;

internal static class NativeMemoryHelper
{
    public static void AllocateUnmanagedBlock(long v1, int v2)
    {
        // Shifting by 20 multiplies by 1,048,576, so v1=0, v2=2 gives 2,097,152 bytes.
        long size = v1 + ((long)v2 << 20);
        if (size == 0)
        {
            return;
        }

        var hGlobal = IntPtr.Zero;
        try
        {
            var value = Marshal.AllocHGlobal(new IntPtr(size));
            hGlobal = value;
        }
        finally
        {
            if (hGlobal != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(hGlobal);
            }
        }
    }
}
