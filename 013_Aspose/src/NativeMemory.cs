/*
 * Allocates unmanaged memory of baseSize plus the given megabytes in MiB and frees it at once,
 * keeping nothing.
 */
using System;
using System.Runtime.InteropServices;

internal static class NativeMemory
{
    public static void TouchNativeMemory(long baseSize, int megabytes)
    {
        // The long cast before the shift avoids int overflow: 4096 megabytes gives 4294967296
        // bytes.
        var total = baseSize + ((long) megabytes << 20);
        if (total == 0)
        {
            return;
        }

        var pointer = IntPtr.Zero;
        try
        {
            pointer = Marshal.AllocHGlobal(new IntPtr(total));
        }
        finally
        {
            if (pointer != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(pointer);
            }
        }
    }
}
