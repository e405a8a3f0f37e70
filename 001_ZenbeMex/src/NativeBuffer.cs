/*
 * Carries a raw pointer together with an optional GCHandle and iwb owner, which Dispose releases.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

internal unsafe struct NativeBuffer : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private void* pointer;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private GCHandle handle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private iwb owner;
    [CLSCompliant(false)]
    public NativeBuffer(void* pointer, GCHandle handle = new GCHandle(), iwb owner = null)
    {
        this.pointer = pointer;
        this.handle = handle;
        this.owner = owner;
    }

    public void* GetPointer()
    {
        return this.pointer;
    }

    public void Dispose()
    {
        // A default GCHandle is not allocated, so Free is skipped for it.
        if (this.handle.IsAllocated)
        {
            this.handle.Free();
        }
        if (this.owner != null)
        {
            this.owner.bjux();
            // Fields are cleared after release; because this is a struct, other copies still hold
            // the handle and owner.
            this.owner = null;
        }
        this.pointer = null;
    }
}
