/*
 * Reinterprets a struct buffer as TElement values through Unsafe and MemoryMarshal without bounds
 * checks, so length and index must stay inside the buffer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal sealed class UnsafeBufferHelpers2
{
	internal static ReadOnlySpan<TElement> AsReadOnlySpan<TBuffer, TElement>(in TBuffer buffer, int length)
	{
		return MemoryMarshal.CreateReadOnlySpan(ref Unsafe.As<TBuffer, TElement>(ref Unsafe.AsRef(in buffer)), length);
	}

	internal static ref TElement AsRef<TBuffer, TElement>(ref TBuffer buffer, int index)
	{
		return ref Unsafe.Add(ref Unsafe.As<TBuffer, TElement>(ref buffer), index);
	}
}
