/// <summary>
/// Pins a managed array so its elements can be reached through a raw pointer until Dispose. Dispose
/// frees the pin once and nulls the pointer, and later calls do nothing because the handle is no
/// longer allocated.
/// </summary>
internal sealed class PinnedArray<T> : System.IDisposable where T : unmanaged
{
    private System.Runtime.InteropServices.GCHandle handle;
    private unsafe T* pointer;
    private readonly int length;

    public unsafe PinnedArray(T[] array)
    {
        if (array == null)
            throw new System.ArgumentNullException(StringTable.GetString(1522904559));
        // Length is captured up front and stays readable after Dispose.
        this.length = array.Length;
        this.handle = System.Runtime.InteropServices.GCHandle.Alloc((object) array, System.Runtime.InteropServices.GCHandleType.Pinned);
        this.SetPointer((T*) this.handle.AddrOfPinnedObject().ToPointer());
    }

    public unsafe T* GetPointer()
    {
        return this.pointer;
    }

    private unsafe void SetPointer(T* value)
    {
        this.pointer = value;
    }

    public int GetLength()
    {
        return this.length;
    }

    public unsafe void Dispose()
    {
        if (!this.handle.IsAllocated)
            return;
        this.handle.Free();
        this.SetPointer((T*) null);
    }
}
