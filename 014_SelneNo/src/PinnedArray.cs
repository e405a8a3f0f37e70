/*
 * Pins a managed array of structs with a GCHandle so that its address can be used through a raw
 * pointer, and records the array's length at pinning time. Dispose unpins the array and sets the
 * pointer to null.
 */
using System;
using System.Runtime.InteropServices;

internal sealed class PinnedArray<T> : IDisposable where T : struct
{
    private GCHandle handle;
    private unsafe T* pointer;

    private readonly int length;

    public unsafe PinnedArray(T[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException("data");
        }

        length = data.Length;
        handle = GCHandle.Alloc(data, GCHandleType.Pinned);
        SetPointer((T*)handle.AddrOfPinnedObject());
    }

    public unsafe T* GetPointer()
    {
        return pointer;
    }

    private unsafe void SetPointer(T* value)
    {
        pointer = value;
    }

    public int GetLength()
    {
        return length;
    }

    public unsafe void Dispose()
    {
        // Free clears the handle stored in this field, so a second Dispose finds IsAllocated false
        // and does nothing.
        if (handle.IsAllocated)
        {
            handle.Free();
            SetPointer(null);
        }
    }
}
