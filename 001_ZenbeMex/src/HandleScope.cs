/*
 * Keeps a non-zero native handle, passing it to NativeBuffer2.estt on construction and to estu on
 * Dispose.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal struct HandleScope : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private nint handle;

	public HandleScope(nint handle)
		: this()
	{
		SetHandle(handle);
		NativeBuffer2.estt(GetHandle());
	}

	public nint GetHandle()
	{
		// A default struct leaves this zero, so Dispose then throws.
		if (handle == IntPtr.Zero)
		{
			throw new InvalidOperationException(StringTable.cgza(1246009079));
		}
		return handle;
	}

	public void SetHandle(nint handle)
	{
		if (handle == IntPtr.Zero)
		{
			throw new ArgumentException();
		}
		this.handle = handle;
	}

	public void Dispose()
	{
		NativeBuffer2.estu(GetHandle());
	}
}
