/*
 * Holds a chunk's type code, its position as a 64-bit offset and its length as a 32-bit count.
 */
using System;

internal sealed class ChunkDescriptor
{
	private short type;

	private long position;

	private int length;

	public short Type
	{
		get
		{
			return type;
		}
		set
		{
			type = value;
		}
	}

	public long Position
	{
		get
		{
			return position;
		}
		set
		{
			position = value;
		}
	}

	public int Length
	{
		get
		{
			return length;
		}
		set
		{
			length = value;
		}
	}
}
