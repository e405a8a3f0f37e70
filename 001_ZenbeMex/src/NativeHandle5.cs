/*
 * Value wrapper around a native pointer that delegates to NativePointerOps for its length and for
 * reading named items.
 */
using System;

internal struct NativeHandle5
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	IntPtr handle;

	public NativeHandle5(IntPtr value)
	{
		handle = value;
	}

	public IntPtr GetHandle()
	{
		return handle;
	}

	public void SetHandle(IntPtr value)
	{
		handle = value;
	}

	public int GetLength()
	{
		return NativePointerOps.GetLength(handle);
	}

	/// <summary>
	/// Maps the name to an index, fetches that item from the handle, then reads the item as a
	/// double.
	/// </summary>
	public double ReadDouble(string name)
	{
		IntPtr item = NativePointerOps.GetItem(handle, NativePointerOps.GetIndex(name));
		double value;
		NativePointerOps.ReadValue(item, NativePointerOps.ValueKind.Double, out value);
		return value;
	}
}
