/*
 * Buffer backed by an Array and a length, constructing its base with 24.
 */
using System;

internal sealed class ArrayBackedBuffer : BufferBase
{
	private Array array;

	private long length;

    public ArrayBackedBuffer()
		: base(24)
	{
	}
}
