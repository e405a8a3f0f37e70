/*
 * Struct around a pointer-sized native handle. Its length and a named double property are read by
 * passing the handle to gjy.bnsr and gjy.bnsq.
 */
using System.Diagnostics;

internal struct NativeHandle
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private nint handle;

	public NativeHandle(nint value)
	{
		handle = value;
	}

	public nint GetHandle()
	{
		return handle;
	}

	public void SetHandle(nint value)
	{
		handle = value;
	}

	public int GetLength()
	{
		return gjy.bnsr(handle);
	}

	public double ReadDoubleProperty(string name)
	{
		gjy.bnsq(gjy.bnsq(handle, gjy.bnsr(name)), gjy.gjz.bnt, out double result);
		return result;
	}
}
