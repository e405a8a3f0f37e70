/*
 * Wraps a BlockCipher and exposes only the first count bytes of its output; writes, flushing and
 * position pass straight through.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class SliceStream : BlockCipher
{
	private BlockCipher inner;

	private int length;

	public SliceStream(BlockCipher source, int count)
	{
		if (source == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188384050));
		}
		if (count > source.Length())
		{
			throw new ArgumentException(StringPool.Lookup(-188384045));
		}
		inner = source;
		length = count;
	}

	[SpecialName]
	public string Description()
	{
		string text = inner.Description();
		string separator = StringPool.Lookup(-187749581);
		// Reports the size in bits, for example 160 for a count of 20.
		int bits = length * 8;
		return text + separator + bits.ToString() + StringPool.Lookup(-187749573);
	}

	public int Length()
	{
		return length;
	}

	public void WriteByte(byte value)
	{
		inner.WriteByte(value);
	}

	public void WriteBytes(byte[] buffer, int offset, int count)
	{
		inner.WriteBytes(buffer, offset, count);
	}

	public int CopyTo(byte[] destination, int offset)
	{
		// The full inner output is staged in a scratch buffer because only the first length bytes
		// reach destination.
		byte[] array = new byte[inner.Length()];
		inner.CopyTo(array, 0);
		Array.Copy(array, 0, destination, offset, length);
		return length;
	}

	public void Flush()
	{
		inner.Flush();
	}

	public int Position()
	{
		return inner.Position();
	}
}
