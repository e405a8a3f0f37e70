/*
 * Holds a set of native pointers and values (handle, base pointer, token, length, data and extra),
 * plus a descriptor, a cell style tag and an optional parent. The two-argument constructor takes
 * the new handle and copies base pointer, token, length and info from the parent. GetInfo reads a
 * NativeContext structure from the unmanaged memory at Data. Equality and hashing depend only on
 * the handle and the token.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal sealed class NativeBinding: IHandleHolder2, IDisposable
{
    public NativeBinding()
    {}

    public NativeBinding(IntPtr handle, NativeBinding static_object)
    {
        this.handle = handle;
        this.parent = static_object;

        // A null parent leaves the copied fields at their defaults, which are zero pointers and
        // length 0.
        if (static_object != null)
        {
            this.basePointer = static_object.basePointer;
            this.token = static_object.token;
            this.length = static_object.length;
            this.info = static_object.info;
        }
    }

    [SpecialName]
    public IntPtr GetHandle()
    {
        return handle;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IntPtr handle;

    public void SetHandle(IntPtr hdc)
    {
        this.handle = hdc;
    }

    public NativeBinding Parent()
    {
        return parent;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private NativeBinding parent;

    public void SetParent(NativeBinding staticObject)
    {
        this.parent = staticObject;
    }

    public IntPtr BasePointer()
    {
        return basePointer;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IntPtr basePointer;

    public void SetBasePointer(IntPtr internalDc)
    {
        basePointer = internalDc;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IntPtr token;

    public IntPtr Token()
    {
        return token;
    }

    public void SetToken(IntPtr internalHdc)
    {
        token = internalHdc;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int length;

    public int Length()
    {
        return length;
    }

    public void SetLength(int dirtyFlag)
    {
        length = dirtyFlag;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private NativeContext info;

    public NativeContext GetInfo()
    {
        // Marshal.PtrToStructure copies from whatever memory Data points to, so Data must address
        // a valid NativeContext layout. A zero pointer yields the default structure instead.
        if (this.Data() != System.IntPtr.Zero)
        {
            return (NativeContext)Marshal.PtrToStructure(this.Data(), typeof(NativeContext));
        }
        else
        {
            return default(NativeContext);
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private NativeDescriptor descriptor;

    public NativeDescriptor Descriptor()
    {
        return descriptor;
    }

    public void SetDescriptor(NativeDescriptor systemBrushHandle)
    {
        descriptor = systemBrushHandle;
    }

    /// <summary>
    /// CurrentHandle is an alias of GetHandle, and ResetHandle below is likewise an alias of
    /// SetHandle.
    /// </summary>
    public IntPtr CurrentHandle()
    {
        return this.GetHandle();
    }

    public void ResetHandle(IntPtr hdc)
    {
        this.SetHandle(hdc);
    }

    public IntPtr Data()
    {
        return data;
    }

    public void SetData(IntPtr value)
    {
        data = value;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IntPtr data;

    public IntPtr Extra()
    {
        return extra;
    }

    public void SetExtra(IntPtr value)
    {
        extra = value;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IntPtr extra;

    public CellStyle Tag()
    {
        return tag;
    }

    public void SetTag(CellStyle value)
    {
        tag = value;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CellStyle tag;

    //implements IDisposable
    public void Dispose()
    {
    }

    public override string ToString()
    {
        // A parent is formatted through its own ToString, so a chain of parents appears nested in
        // the output.
        return String.Format(StringTable.GetString(1246010382), this.Token(),
                            this.Length(),
                            this.GetHandle(),
                            this.Parent() != null ? this.Parent().ToString() : StringTable.GetString(1247030482));
    }

    /// <summary>
    /// Determines whether the specified object is equal to the current.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        // Quick type comparison.
        if (this.GetType() != obj.GetType())
            return false;
        // Perform equality test.
        NativeBinding other = (NativeBinding)obj;
        if (other == null)
            return false;

        // Two bindings are equal when their token and handle match. Parent, length, the other
        // pointers, descriptor and tag are ignored, as they are in the hash code below.
        return
            object.Equals(token, other.token) &&
            handle.Equals(other.handle);
    }

    public override int GetHashCode()
    {
        // XOR of the two hash codes keeps equal bindings on equal hashes, because Equals compares
        // exactly these two fields.
        return handle.GetHashCode() ^ token.GetHashCode();
    }
}
