using System;
using System.Runtime.InteropServices;

/// <summary>
/// A helper class for unsafe allocation and freeing of native resources.
/// </summary>
internal static class NativeMemory2
{
    /// <summary>
    /// Allocates dataSize bytes plus dataBlockSize MiB and frees them at once, e.g. (100, 2) asks
    /// for 2,097,252 bytes. A failed allocation throws.
    /// </summary>
    internal static void AllocateNative(long dataSize, int dataBlockSize)
    {
        long finalSize = dataSize + ((long)(dataBlockSize) << 20);

        IntPtr data = IntPtr.Zero;
        if (finalSize == 0)
            return;
        try
        {
            data = Marshal.AllocHGlobal(new IntPtr(finalSize));
        }
        finally
        {
            if (data != IntPtr.Zero)
                Marshal.FreeHGlobal(data);
        }
    }
}
