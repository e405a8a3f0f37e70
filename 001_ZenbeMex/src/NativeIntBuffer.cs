/// <summary>
/// Wraps a native address and exposes a bounds-checked read of pointer-sized entries; both the
/// length and each entry are read through NativePointerOps.dbbn.
/// </summary>
internal struct NativeIntBuffer
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.IntPtr address;

    public NativeIntBuffer(System.IntPtr address)
    {
        this.address = address;
    }

    public System.IntPtr GetAddress()
    {
        return address;
    }

    public void SetAddress(System.IntPtr address)
    {
        this.address = address;
    }

    public int GetLength()
    {
        return NativePointerOps.dbbn(address);
    }

    [System.Runtime.CompilerServices.IndexerName("fjwj")]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public System.IntPtr this[int index]
    {
        get
        {
            // Indexes outside 0 to GetLength() - 1 throw before any native read, and the length is
            // re-read on every access.
            if (index >= GetLength() || index < 0)
            {
                throw new System.IndexOutOfRangeException();
            }
            return NativePointerOps.dbbn(address, index);
        }
    }
}
