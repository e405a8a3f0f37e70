/*
 * Reinterprets a TBuffer as consecutive TElement values without copying, either as a read-only
 * span or as a reference to one element.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal sealed class UnsafeBufferHelpers
{
	internal static ReadOnlySpan<TElement> AsReadOnlySpan<TBuffer, TElement>(in TBuffer buffer, int length)
	{
		return MemoryMarshal.CreateReadOnlySpan<TElement>(ref Unsafe.As<TBuffer, TElement>(ref Unsafe.AsRef<TBuffer>(in buffer)), length);
	}

	internal static ref TElement ElementRef<TBuffer, TElement>(ref TBuffer buffer, int index)
	{
		// Neither helper checks index or length against the buffer's size.
		ref TElement first = ref Unsafe.As<TBuffer, TElement>(ref buffer);
		return ref Unsafe.Add<TElement>(ref first, index);
	}
}
