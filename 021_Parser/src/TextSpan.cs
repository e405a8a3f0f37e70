/*
 * An immutable set of four integers, checked once in the constructor. Index and offset must be
 * zero or more, and count and length at least one. Otherwise the constructor throws
 * ArgumentOutOfRangeException with a resource-supplied parameter name.
 */
using System;

internal sealed class TextSpan
{
	public TextSpan(int index, int offset, int count, int length)
	{
		if (index < 0)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings.azv(844074715));
		}
		if (offset < 0)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings.azv(844074700));
		}
		if (count <= 0)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings.azv(844074737));
		}
		if (length <= 0)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings.azv(844074746));
		}
		this.index = index;
		this.count = count;
		this.offset = offset;
		this.length = length;
	}

	public int GetIndex()
	{
		return index;
	}

	public int GetCount()
	{
		return count;
	}

	public int GetOffset()
	{
		return offset;
	}

	public int GetLength()
	{
		return length;
	}

	private readonly int index;

	private readonly int count;

	private readonly int offset;

	private readonly int length;
}
