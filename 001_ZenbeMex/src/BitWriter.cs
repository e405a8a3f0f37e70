/*
 * Packs bits most-significant first into a byte buffer that grows on demand. BytePosition indexes
 * the byte being filled. BitsLeft counts that byte's free low bits, and 8 means nothing has been
 * written to it yet. When a completed byte equals ByteConverter.adbl(255L), the next byte gets
 * only 7 usable bits, so its top bit stays clear. Writes OR into existing bytes, so they assume
 * untouched bytes are zero.
 */
using System;

internal sealed class BitWriter
{
	internal byte[] Buffer;

	internal int BytePosition;

	internal int BitsLeft = 8;

	public BitWriter()
	{
		Buffer = new byte[32];
	}

	/// <summary>
	/// A partly written byte counts as a whole byte. For example, BytePosition 3 with BitsLeft 5
	/// gives 4.
	/// </summary>
	public int GetByteCount()
	{
		if (BitsLeft == 8)
		{
			return BytePosition;
		}
		return BytePosition + 1;
	}

	public byte[] GetBuffer()
	{
		return Buffer;
	}

	public void Reset()
	{
		BytePosition = 0;
		BitsLeft = 8;
		ArrayFiller.atza(Buffer, (byte)0);
	}

	public void WriteBit(int bit)
	{
		// With BitsLeft 8 and bit 1, BitsLeft drops to 7 and 0x80 is ORed in.
		Buffer[BytePosition] |= (byte)(bit << --BitsLeft);
		if (BitsLeft > 0)
		{
			return;
		}
		if (Buffer[BytePosition] != (byte)ByteConverter.adbl(255L))
		{
			BitsLeft = 8;
		}
		else
		{
			BitsLeft = 7;
		}
		// The buffer grows by 16 bytes as soon as the position reaches its end, so
		// Buffer[BytePosition] stays valid for the next write.
		if (++BytePosition == Buffer.Length)
		{
			byte[] destinationArray = Buffer;
			Buffer = new byte[destinationArray.Length + 16];
			Array.Copy(destinationArray, 0, Buffer, 0, destinationArray.Length);
		}
	}

	public void WriteBits(int value, int count)
	{
		// Free bits are (Length - BytePosition) * 8 - 8 + BitsLeft. For example, Length 32,
		// BytePosition 30 and BitsLeft 8 give 16, so a 14-bit write adds 16 bytes first. Only one
		// growth step is taken.
		if ((Buffer.Length - BytePosition) * 8 - 8 + BitsLeft <= count + 2)
		{
			byte[] destinationArray = Buffer;
			Buffer = new byte[destinationArray.Length + 16];
			Array.Copy(destinationArray, 0, Buffer, 0, destinationArray.Length);
		}
		if (count >= BitsLeft)
		{
			count -= BitsLeft;
			// The top BitsLeft bits of the field fill the current byte. With BitsLeft 3 and the
			// 5-bit value 10110, count becomes 2 and 101 lands in the low three bits.
			Buffer[BytePosition] |= (byte)(value >> count);
			if (Buffer[BytePosition] != (byte)ByteConverter.adbl(255L))
			{
				BitsLeft = 8;
			}
			else
			{
				BitsLeft = 7;
			}
			BytePosition++;
			while (count >= BitsLeft)
			{
				count -= BitsLeft;
				// When only 7 bits are usable, the mask clears bit 7, keeping that byte's top bit
				// zero.
				Buffer[BytePosition] |= (byte)((value >> count) & ~(1 << BitsLeft));
				if (Buffer[BytePosition] != (byte)ByteConverter.adbl(255L))
				{
					BitsLeft = 8;
				}
				else
				{
					BitsLeft = 7;
				}
				BytePosition++;
			}
		}
		if (count > 0)
		{
			BitsLeft -= count;
			// Fewer than BitsLeft bits remain, so the low count bits go just under the bits
			// already written.
			Buffer[BytePosition] |= (byte)((value & ((1 << count) - 1)) << BitsLeft);
		}
		// A write that ends exactly on a byte boundary advances here, using the same 8-or-7 rule.
		if (BitsLeft == 0)
		{
			if (Buffer[BytePosition] != (byte)ByteConverter.adbl(255L))
			{
				BitsLeft = 8;
			}
			else
			{
				BitsLeft = 7;
			}
			BytePosition++;
		}
	}

	public byte[] ToArray(byte[] target)
	{
		if (target == null)
		{
			// A null target gets an array of exactly GetByteCount() bytes. A supplied target must
			// be at least that long, or Array.Copy throws.
			target = new byte[BitsLeft == 8 ? BytePosition : (BytePosition + 1)];
		}
		Array.Copy(Buffer, 0, target, 0, (BitsLeft == 8) ? BytePosition : (BytePosition + 1));
		return target;
	}

	public override string ToString()
	{
		return "bitsDecoded: " + (BytePosition * 8 + (8 - BitsLeft)) + "; bytesDecoded: " + BytePosition + "; nextBit: " + BitsLeft;
	}
}
