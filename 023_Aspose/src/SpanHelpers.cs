/*
 * Reinterprets a value of one type as elements of another type. It returns either a read-only span
 * of a given length over the value or a reference to one indexed element, without copying.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal sealed class SpanHelpers
{
	internal static ReadOnlySpan<TElement> AsReadOnlySpan<TBuffer, TElement>(in TBuffer buffer, int length)
	{
		return MemoryMarshal.CreateReadOnlySpan<TElement>(in Unsafe.As<TBuffer, TElement>(ref Unsafe.AsRef<TBuffer>(in buffer)), length);
	}

	internal static ref TElement ElementRef<TBuffer, TElement>(ref TBuffer buffer, int index)
	{
		return ref Unsafe.Add<TElement>(ref Unsafe.As<TBuffer, TElement>(ref buffer), index);
	}
}
