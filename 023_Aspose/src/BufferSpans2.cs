/*
 * Reinterprets a buffer struct's storage as consecutive TElement values, giving either a read-only
 * span of the given length or a reference to one element by index, with no bounds checks.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal sealed class BufferSpans2
{
	internal static ReadOnlySpan<TElement> AsReadOnlySpan<TBuffer, TElement>(in TBuffer buffer, int length)
	{
		return MemoryMarshal.CreateReadOnlySpan<TElement>(in Unsafe.As<TBuffer, TElement>(ref Unsafe.AsRef(in buffer)), length);
	}

	internal static ref TElement ElementRefAt<TBuffer, TElement>(ref TBuffer buffer, int index)
	{
		return ref Unsafe.Add(ref Unsafe.As<TBuffer, TElement>(ref buffer), index);
	}
}
