using System;
using System.Runtime.InteropServices;

/// <summary>
/// Keeps an array pinned while it is in use, so that its callers can hand its address to unsafe code;
/// Dispose releases it.
/// </summary>
internal sealed unsafe class PinnedArray<T> : IDisposable where T : unmanaged
{
    private GCHandle handle;

    public PinnedArray(T[] array)
    {
        this.handle = GCHandle.Alloc(array, GCHandleType.Pinned);
    }

    public T* d()
    {
        return (T*)this.handle.AddrOfPinnedObject();
    }

    public T* GetPointer()
    {
        return this.d();
    }

    public void Dispose()
    {
        if (this.handle.IsAllocated)
        {
            this.handle.Free();
        }
    }
}
