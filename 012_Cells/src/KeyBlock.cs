/*
 * Holds a 56-byte block that is filled from a random source, from a buffer at an offset, or from a
 * stream, where a short read throws EndOfStreamException. The block is written out into a caller's
 * buffer, through ByteUtil.mhb, or through ahn.suo into a new FixedRecord. Verify throws
 * InvalidOperationException when ahn.suo returns false for the given record and buffer.
 */
using System;
using System.IO;
using System.Security;

internal sealed class KeyBlock : FlaggedEquatable
{
	public new static readonly int BlockSize = 56;

	public new static readonly int DataSize = 56;

	private readonly byte[] data = new byte[BlockSize];

	public KeyBlock(RandomSource3 csprng)
		: base(true)
	{
		ahn.suo(csprng, data);
	}

	public KeyBlock(byte[] buffer, int offset)
		: base(true)
	{
		Array.Copy(buffer, offset, data, 0, BlockSize);
	}

	public KeyBlock(Stream inStr)
		: base(true)
	{
		if (BlockSize != StreamHelpers.ReadInto(inStr, data))
		{
			throw new EndOfStreamException(StringPool.Lookup(-188370805));
		}
	}

	public void CopyTo(byte[] buffer, int offset)
	{
		Array.Copy(data, 0, buffer, offset, BlockSize);
	}

	public byte[] ToArray()
	{
		return ByteUtil.mhb(data);
	}

	public FixedRecord ToBlob()
	{
		byte[] buffer = new byte[56];
		ahn.suo(data, 0, buffer, 0);
		return new FixedRecord(buffer, 0);
	}

	public void Verify(FixedRecord state, byte[] encBuf, int encOff)
	{
		byte[] array = new byte[56];
		state.CopyTo(array, 0);
		if (!ahn.suo(data, 0, array, 0, encBuf, encOff))
		{
			throw new InvalidOperationException(StringPool.Lookup(-188370105));
		}
	}
}
