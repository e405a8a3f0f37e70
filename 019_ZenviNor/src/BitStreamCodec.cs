/*
 * Reads and writes an integer behind a two-bit prefix in a bit stream: 01 means one byte follows,
 * 10 means zero with no payload, and 00 means four bytes follow.
 */
using System;

internal sealed class BitStreamCodec : CadObjectBase2
{
	public int ReadVarInt()
	{
		int result = 0;
		long position = this.position;
		this.position = position + 1L;
		bool flag = this.bits[position];
		position = this.position;
		this.position = position + 1L;
		bool flag2 = this.bits[position];
		// A prefix of 11 matches no branch, so it yields 0 and nothing more is consumed.
		if (!flag && !flag2)
		{
			int num = 4;
			byte[] value = ByteConverter.ReadBytesFromBits(this.bits, this.GetOffset(), num);
			this.position += (long)(num * 8);
			result = ByteConverter.ReadInt32At(value, 0);
		}
		else if (!flag && flag2)
		{
			result = ByteConverter.ReadByteFromBits(this.bits, this.GetOffset());
			this.position += 8L;
		}
		else if (flag && !flag2)
		{
			result = 0;
		}
		return result;
	}

	public void WriteVarInt(int value)
	{
		int num = 4;
		// Only 1 to 255 take the one-byte form, so 200 costs 10 bits, 0 costs 2, and negatives or
		// 256 cost 34.
		if (value > 0 && value < 256)
		{
			this.GetOwner().WriteBits(new bool[]
			{
				false,
				true
			});
			num = 1;
		}
		else if (value == 0)
		{
			this.GetOwner().WriteBits(new bool[]
			{
				true,
				false
			});
			return;
		}
		else
		{
			this.GetOwner().WriteBits(new bool[]
			{
				false,
				false
			});
		}
		// Keeps the first num bytes of BitConverter's platform-order output, which on
		// little-endian systems are the low-order ones.
		BitBuffer bitBuffer = new BitBuffer(ByteConverter.ReadBytesFromBits(new BitBuffer(BitConverter.GetBytes(value), false), 0L, num), false);
		for (int i = 0; i < bitBuffer.GetBitLength(); i++)
		{
			this.GetOwner().WriteBit(bitBuffer[i]);
		}
	}
}
