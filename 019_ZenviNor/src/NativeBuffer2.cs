/*
 * Wraps the C runtime memcmp and memcpy so that byte arrays can be compared and arrays of structs
 * copied in bulk through native calls. The copy pins both arrays for its whole duration so their
 * addresses stay fixed.
 */
using System.Runtime.InteropServices;
using System.Security;

internal sealed class NativeBuffer2
{
    [DllImport("msvcrt.dll", EntryPoint = "memcmp", CallingConvention = CallingConvention.Cdecl)]
    [SecuritySafeCritical]
    private static extern int Memcmp(byte[] first, byte[] second, long count);

    [DllImport("msvcrt.dll", EntryPoint = "memcpy", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [SecuritySafeCritical]
    public static extern unsafe void* Memcpy(void* destination, void* source, ulong count);

    [SecuritySafeCritical]
    internal static bool BytesEqual(byte[] first, byte[] second)
    {
        // Arrays of different length are unequal without any native call; arrays of equal length
        // are compared byte for byte over their full length.
        if (first.Length != second.Length)
        {
            return false;
        }
        return Memcmp(first, second, first.Length) == 0;
    }

    [SecuritySafeCritical]
    internal static unsafe void CopyElements<T>(T[] source, int sourceIndex, T[] target, int targetIndex, ulong count) where T : struct
    {
        // A char counts as 2 bytes and a bool as 1, while other types use their marshaled size.
        // Byte offsets are the index times this size, so for int arrays a sourceIndex of 3 starts
        // 12 bytes in and a count of 5 copies 20 bytes.
        int elementSize = typeof(T) == typeof(char) ? sizeof(char)
            : typeof(T) == typeof(bool) ? sizeof(bool)
            : Marshal.SizeOf<T>(default(T));
        GCHandle sourceHandle = GCHandle.Alloc(source, GCHandleType.Pinned);
        GCHandle targetHandle = default(GCHandle);
        try
        {
            targetHandle = GCHandle.Alloc(target, GCHandleType.Pinned);
            try
            {
                void* sourcePointer = (byte*)sourceHandle.AddrOfPinnedObject().ToPointer() + sourceIndex * elementSize;
                void* targetPointer = (byte*)targetHandle.AddrOfPinnedObject().ToPointer() + targetIndex * elementSize;
                Memcpy(targetPointer, sourcePointer, count * (ulong)elementSize);
            }
            finally
            {
                if (targetHandle.IsAllocated)
                {
                    targetHandle.Free();
                }
            }
        }
        finally
        {
            if (sourceHandle.IsAllocated)
            {
                sourceHandle.Free();
            }
        }
    }
}
