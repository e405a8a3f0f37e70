/*
 * Caches T's size once per closed type: the marshaled size for value types, the pointer size for
 * references.
 */
using System;
using System.Runtime.InteropServices;

internal static class ElementSizeCache<T>
{
	public static readonly int ElementSize;

	static ElementSizeCache()
	{
		Type typeFromHandle = typeof(T);
		if (typeFromHandle.IsValueType)
		{
			ElementSize = Marshal.SizeOf(typeFromHandle);
		}
		else
		{
			ElementSize = IntPtr.Size;
		}
	}
}
