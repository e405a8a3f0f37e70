/*
 * Exposes the Span of the value source.d3() returns as a read-only byte span.
 */
using System;

internal static class SpanHelper
{
	public static ReadOnlySpan<byte> AsSpan(zFN source)
	{
		return source.d3().Span;
	}
}
