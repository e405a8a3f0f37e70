/*
 * Packs single bits into bytes and writes each finished byte to a BinaryWriter over the given
 * stream, flushing after every byte. The current byte, the bit count and the bit mask come from
 * BitEncoderBase. Once eight bits are set, the byte is written and Reset starts a new one.
 */
#nullable enable
using System;
using System.IO;

internal sealed class BitWriter2 : BitEncoderBase, IDisposable
{
	private readonly BinaryWriter writer;

	internal BitWriter2(Stream stream, bool flag)
		: base(flag)
	{
		writer = new BinaryWriter(stream);
	}

	public void WriteBit(bool bit)
	{
		SetCurrentBit(bit);
		base.bitCount++;
		if (base.bitCount < 8)
		{
			return;
		}

		WriteCurrentByte();
		Reset();
	}

	public void WriteBits(byte value, int numberOfBits)
	{
		if (numberOfBits == 0)
		{
			return;
		}

		if (numberOfBits < 0 || numberOfBits > 8)
		{
			throw new ArgumentOutOfRangeException("numberOfBitsFromRight");
		}

		// Bits go out most significant first: for numberOfBits 3 the mask starts at 4, so value 5
		// writes 1, 0, 1.
		int num = 1 << numberOfBits - 1;
		for (int i = 0; i < numberOfBits; i++)
		{
			bool bit = (value & num) != 0;
			WriteBit(bit);
			num >>= 1;
		}
	}

	[FeatureFlag(false)]
	public void WriteInt(int value, int numberOfBits)
	{
		if (numberOfBits == 0)
		{
			return;
		}

		if (numberOfBits < 0 || numberOfBits > 31)
		{
			throw new ArgumentOutOfRangeException("numberOfBitsFromRight");
		}

		byte[] bytes = BitConverter.GetBytes(value);
		// For numberOfBits 12, num is 1 and firstBits is 4, so the low 4 bits of bytes[1] go first
		// and then all of bytes[0]. On a little-endian machine this is the value's low 12 bits,
		// high bit first.
		int num = (numberOfBits - 1) / 8;
		int firstBits = numberOfBits - num * 8;
		WriteBits(bytes[num--], firstBits);
		while (num >= 0)
		{
			WriteBits(bytes[num--], 8);
		}
	}

	public void Dispose()
	{
		writer.Close();
	}

	internal void Flush()
	{
		// Writes the partly filled byte but does not call Reset, so the bit count is left
		// unchanged.
		if (base.bitCount < 1)
		{
			return;
		}

		WriteCurrentByte();
	}

	private void WriteCurrentByte()
	{
		writer.Write(base.currentByte);
		writer.Flush();
	}

	private void SetCurrentBit(bool bit)
	{
		base.currentByte = (byte)BitHelper.SetBit(base.currentByte, base.NextBitMask(), bit);
	}
}
