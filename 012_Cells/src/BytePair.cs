/*
 * Holds two bytes that each pass StreamIO.azec, the second also required to be nonzero, and
 * compares pairs by value. WriteTo emits First then Second through StreamIO.azdz, and ReadFrom
 * reads them in that order and goes through the constructor, so a read pair gets the same checks.
 */
using System;
using System.IO;

internal sealed class BytePair
{
	protected readonly byte firstValue;

	protected readonly byte secondValue;

	public BytePair(byte first, byte second)
	{
		if (!StreamIO.azec(first))
		{
			throw new ArgumentException(StringPool.Lookup(-188376436), StringPool.Lookup(-188375708));
		}
		if (!StreamIO.azec(second))
		{
			throw new ArgumentException(StringPool.Lookup(-188376436), StringPool.Lookup(-188375703));
		}
		if (second == 0)
		{
			throw new ArgumentException(StringPool.Lookup(-188375694), StringPool.Lookup(-188375728));
		}
		firstValue = first;
		secondValue = second;
	}

	public byte First()
	{
		return firstValue;
	}

	public byte Second()
	{
		return secondValue;
	}

	public override bool Equals(object obj)
	{
		if (!(obj is BytePair))
		{
			return false;
		}
		BytePair other = (BytePair)obj;
		return other.First() == First() && other.Second() == Second();
	}

	public override int GetHashCode()
	{
		// First goes to bits 16 and up and Second to the low byte, so the pair (3, 5) hashes to
		// 196613.
		return (First() << 16) | Second();
	}

	public void WriteTo(Stream stream)
	{
		StreamIO.azdz(First(), stream);
		StreamIO.azdz(Second(), stream);
	}

	public static BytePair ReadFrom(Stream stream)
	{
		byte first = StreamIO.azdz(stream);
		byte second = StreamIO.azdz(stream);
		return new BytePair(first, second);
	}
}
