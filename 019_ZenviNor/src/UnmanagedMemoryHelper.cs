/// <summary>
/// Thin pointer wrappers over Marshal's global-heap allocation and copying. Blocks returned by
/// AllocateUnmanaged or CopyToNewUnmanaged belong to the caller, who must release them with
/// FreeUnmanaged.
/// </summary>
internal sealed class UnmanagedMemoryHelper
{
    public unsafe delegate void IntPointerCallback(int* first, int* second);

    public unsafe delegate void BytePointerCallback(byte* first, byte* second);

    /// <summary>
    /// AllocHGlobal does not zero the block, so its contents are undefined until written.
    /// </summary>
    public unsafe static byte* AllocateUnmanaged(int size)
    {
        return (byte*)(void*)(System.IntPtr)System.Runtime.InteropServices.Marshal.AllocHGlobal(size);
    }

    public unsafe static void CopyManagedToNative(byte[] source, byte* destination, int sourceIndex, int length)
    {
        System.Runtime.InteropServices.Marshal.Copy(source, sourceIndex, (System.IntPtr)(void*)destination, length);
    }

    public unsafe static void CopyNativeToManaged(byte* source, byte[] destination, int destinationIndex, int length)
    {
        System.Runtime.InteropServices.Marshal.Copy((System.IntPtr)(void*)source, destination, destinationIndex, length);
    }

    /// <summary>
    /// Allocates exactly data.Length bytes and copies the whole array into them.
    /// </summary>
    public unsafe static byte* CopyToNewUnmanaged(byte[] data)
    {
        System.IntPtr intPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(data.Length);
        System.Runtime.InteropServices.Marshal.Copy(data, 0, intPtr, data.Length);
        return (byte*)(void*)intPtr;
    }

    public unsafe static void FreeUnmanaged(byte* pointer)
    {
        System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)(void*)pointer);
    }

    /// <summary>
    /// Copies one byte at a time in ascending order without bounds checks; for example, sourceIndex
    /// 2, destinationIndex 5 and count 3 copy source[2..4] to destination[5..7].
    /// </summary>
    public unsafe static void CopyBytes(byte* source, int sourceIndex, byte* destination, int destinationIndex, int count)
    {
        for (int j = 0; j < count; j++)
        {
            destination[destinationIndex++] = source[sourceIndex++];
        }
    }
}
