/*
 * Resolves native symbols through the current connection proxy, and throws ThreadAffinityException
 * when that proxy is not an ISessionHolder.
 */
using System;

internal abstract class NativeSymbolBase : NativeBinding2
{
	protected IntPtr[] nativeHandles;

	protected string[] symbolNames;

	internal IntPtr[] exportHandles;

	internal byte[] rawBytes;

	internal int[] indexTable;

	protected override nint ResolveSymbol(string symbol)
	{
		ISessionHolder holder = ConnectionProxy.Current() as ISessionHolder;
		if (holder == null)
		{
			throw new ThreadAffinityException();
		}
		return holder.axgg(symbol);
	}
}
