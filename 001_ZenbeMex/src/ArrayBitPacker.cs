/*
 * Moves data between arrays of 64-bit words and little-endian byte, 16-bit and 32-bit forms, and
 * computes how many bytes or words a bit length needs. Byte input is zero-padded to a whole number
 * of elements before it is read. Byte output writes only as many low-order bytes of the last word
 * as still fit.
 */
using System;

internal sealed class ArrayBitPacker
{
	internal static void CopyPartialBits(long[] destination, int bitCount, long[] source, int sourceBitCount, int length, int wordCount)
	{
		long mask = long.MaxValue;
		int extraBits = 0;

		// When the destination holds fewer bits than the source, length words are copied and the
		// unused top bits of the last destination word are cleared. With bitCount 70, extraBits is
		// 58, so only the low 6 bits of that word survive.
		if (bitCount < sourceBitCount)
		{
			if (bitCount % 64 != 0)
			{
				extraBits = 64 - (bitCount % 64);
			}

			Array.Copy(source, 0, destination, 0, length);

			// Each pass clears one more bit from the top, because mask >> i has bits 63 down to 63
			// - i cleared.
			for (int i = 0; i < extraBits; i++)
			{
				destination[wordCount - 1] &= mask >> i;
			}
		}
		else
		{
			// The length passed here is a word count of the source bits, as Array.Copy counts
			// long elements.
			Array.Copy(source, 0, destination, 0, QwordCount(sourceBitCount));
		}
	}

	internal static void PackLongsToBytes(byte[] bytes, long[] values)
	{
		int fullWords = bytes.Length / 8;

		for (int i = 0; i != fullWords; i++)
		{
			EndianBitConverter.WriteUInt64LittleEndianAt((ulong)values[i], bytes, i * 8);
		}

		// A partial tail takes the low bytes of values[fullWords]. With 10 bytes, bytes 8 and 9
		// get bits 0-7 and 8-15 of values[1].
		if (bytes.Length % 8 != 0)
		{
			int index = fullWords * 8;
			int shift = 0;

			while (index < bytes.Length)
			{
				bytes[index++] = (byte)(values[fullWords] >> ((shift++) * 8));
			}
		}
	}

	internal static long ComputeBitMask(ulong value, ulong modulus)
	{
		// A modulus of 0 throws DivideByZeroException. Value 70 with modulus 64 gives 6 bits and a
		// mask of 63.
		uint bits = (uint)(value % modulus);

		return ((long)1 << (int)bits) - 1;
	}

	internal static void UnpackBytesToLongs(long[] values, byte[] bytes)
	{
		byte[] padded = bytes;

		if (bytes.Length % 8 != 0)
		{
			padded = new byte[(bytes.Length + 7) / 8 * 8];
			Array.Copy(bytes, 0, padded, 0, bytes.Length);
		}

		int offset = 0;

		for (int i = 0; i < values.Length; i++)
		{
			values[i] = (long)EndianBitConverter.ReadUInt64LittleEndianAt(padded, offset);
			offset += 8;
		}
	}

	internal static void UnpackBytesToInts(int[] values, byte[] bytes)
	{
		byte[] padded = bytes;

		if (bytes.Length % 2 != 0)
		{
			padded = new byte[(bytes.Length + 1) / 2 * 2];
			Array.Copy(bytes, 0, padded, 0, bytes.Length);
		}

		int offset = 0;
		for (int i = 0; i < values.Length; i++)
		{
			values[i] = EndianBitConverter.ReadUInt16LittleEndianAt(padded, offset);
			offset += 2;
		}
	}

	internal static void CombineIntsToLongs(long[] values, int[] parts)
	{
		for (int i = 0; i != parts.Length; i += 2)
		{
			// The uint cast keeps a negative low half from sign-extending over the high half, so
			// parts {-1, 0} give 0xFFFFFFFF. parts.Length must be even.
			values[i / 2] = (uint)parts[i];
			values[i / 2] |= (long)parts[i + 1] << 32;
		}
	}

	internal static void CombineWordsToULongs(ulong[] values, ushort[] words)
	{
		for (int i = 0; i != words.Length; i += 4)
		{
			values[i / 4] = words[i];
			values[i / 4] |= (ulong)words[i + 1] << 16;
			values[i / 4] |= (ulong)words[i + 2] << 32;
			values[i / 4] |= (ulong)words[i + 3] << 48;
		}
	}

	internal static void SplitLongsToInts(int[] parts, long[] values)
	{
		for (int i = 0; i != values.Length; i++)
		{
			parts[2 * i] = (int)values[i];
			parts[2 * i + 1] = (int)(values[i] >> 32);
		}
	}

	internal static void CopyIntRange(int[] source, int sourceIndex, int[] destination, int destinationIndex, int length)
	{
		// Copies length elements.
		Array.Copy(source, sourceIndex, destination, destinationIndex, length);
	}

	internal static int ByteCount(int bitCount)
	{
		return (bitCount + 7) / 8;
	}

	internal static int QwordCount(int bitCount)
	{
		return ((bitCount + 63) / 64);
	}

	internal static int LowByte(int value)
	{
		return value & 0xff;
	}

	internal static int LowWord(int value)
	{
		return value & 0xffff;
	}

	internal static void XorWordsWithULong(ushort[] words, int index, ulong value)
	{
		words[index] ^= (ushort)value;
		words[index + 1] ^= (ushort)(value >> 16);
		words[index + 2] ^= (ushort)(value >> 32);
		words[index + 3] ^= (ushort)(value >> 48);
	}
}
