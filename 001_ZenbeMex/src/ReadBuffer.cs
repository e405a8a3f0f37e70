/*
 * A mutable read buffer whose timestamp is taken at construction.
 */
using System;

internal sealed class ReadBuffer
{
	public byte[] Data;

	public int offset;

	public int Length;

	public DateTime Timestamp = DateTime.UtcNow.AddTicks(1L);

	public ReadBuffer()
	{
	}
}
