/*
 * Wraps three memory streams in big-endian writers, created once in the constructor. Each
 * GetFirst, GetSecond or GetThird call therefore returns the same writer for its stream.
 */
using System.IO;

/// <exclude />
internal sealed class MemoryStreamSet
{
	private readonly BigEndianWriter _first;
	private readonly BigEndianWriter _second;
	private readonly BigEndianWriter _third;

	internal MemoryStreamSet(MemoryStream first, MemoryStream second, MemoryStream third)
	{
		_first = new BigEndianWriter(first);
		_second = new BigEndianWriter(second);
		_third = new BigEndianWriter(third);
	}

	internal BigEndianWriter GetFirst()
	{
		return _first;
	}

	internal BigEndianWriter GetSecond()
	{
		return _second;
	}

	internal BigEndianWriter GetThird()
	{
		return _third;
	}
}
