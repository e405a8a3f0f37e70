/*
 * Packs arrays of 2^logN small integers into bit streams, most significant bit first, and unpacks
 * them. There are three layouts: 14-bit unsigned values below 12289, fixed-width signed values of
 * a given bit count, and a variable-length sign-magnitude code for values within ±2047. Each
 * method returns the bytes written or read, or 0 for a bad value, a short buffer or nonzero
 * padding. A pack call with null output only computes the size. A failing unpack may already have
 * filled part of the values array.
 */
namespace ZenbeMex;

internal sealed class Tables3
{
	internal byte[] bitWidths = new byte[11]
	{
		0, 8, 8, 8, 8, 8, 7, 7, 6, 6,
		5
	};

	internal byte[] fullBitWidths = new byte[11] { 0, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8 };

	internal byte[] bitOffsets = new byte[11]
	{
		0, 10, 11, 11, 12, 12, 12, 12, 12, 12,
		12
	};

	internal int PackUnsigned14(byte[] output, int outputOffset, int maxLength, ushort[] values, int valueOffset, uint logN)
	{
		int count = 1 << (int)logN;
		for (int i = 0; i < count; i++)
		{
			if (values[valueOffset + i] >= 12289)
			{
				return 0;
			}
		}
		// Addition binds tighter than >>, so this is the bit count rounded up to bytes. logN 2
		// gives 4 values, 56 bits, 7 bytes; logN 0 gives 14 bits, rounded up to 2 bytes.
		int length = count * 14 + 7 >> 3;
		// The size query comes after the range check, so bad values give 0 even when only
		// measuring.
		if (output == null)
		{
			return length;
		}
		if (length > maxLength)
		{
			return 0;
		}
		int position = outputOffset;
		uint accumulator = 0u;
		int bitCount = 0;
		for (int i = 0; i < count; i++)
		{
			// At most 7 unsent bits plus 14 new ones are live, and the byte cast keeps just the 8
			// being emitted, so bits shifted past 32 never matter.
			accumulator = (accumulator << 14) | values[valueOffset + i];
			bitCount += 14;
			while (bitCount >= 8)
			{
				bitCount -= 8;
				output[position++] = (byte)(accumulator >> bitCount);
			}
		}
		if (bitCount > 0)
		{
			// The last partial byte is left-aligned and zero-padded; with one value, its low 6
			// bits fill the top of byte two.
			output[position] = (byte)(accumulator << 8 - bitCount);
		}
		return length;
	}

	internal int UnpackUnsigned14(ushort[] values, int valueOffset, uint logN, byte[] input, int inputOffset, int maxLength)
	{
		int count = 1 << (int)logN;
		int length = count * 14 + 7 >> 3;
		if (length > maxLength)
		{
			return 0;
		}
		int position = inputOffset;
		uint accumulator = 0u;
		int bitCount = 0;
		int index = 0;
		while (index < count)
		{
			accumulator = (accumulator << 8) | input[position++];
			bitCount += 8;
			if (bitCount >= 14)
			{
				bitCount -= 14;
				uint value = (accumulator >> bitCount) & 0x3FFF;
				if (value >= 12289)
				{
					return 0;
				}
				values[valueOffset + index] = (ushort)value;
				index++;
			}
		}
		// Leftover bits in the final byte are padding and must be zero, or the input is rejected.
		if (((int)accumulator & ((1 << bitCount) - 1)) != 0)
		{
			return 0;
		}
		return length;
	}

	internal int PackSigned(byte[] output, int outputOffset, int maxLength, short[] values, int valueOffset, uint logN, uint bits)
	{
		int count = 1 << (int)logN;
		// Precedence makes this (1 << (bits - 1)) - 1, and the range is symmetric: bits 8 allows
		// -127..127 and refuses -128.
		int maxValue = (1 << (int)bits - 1) - 1;
		int minValue = -maxValue;
		for (int i = 0; i < count; i++)
		{
			if (values[valueOffset + i] < minValue || values[valueOffset + i] > maxValue)
			{
				return 0;
			}
		}
		int length = (int)(count * (long)bits + 7L >> 3);
		if (output == null)
		{
			return length;
		}
		if (length > maxLength)
		{
			return 0;
		}
		int position = outputOffset;
		uint accumulator = 0u;
		uint bitCount = 0u;
		uint mask = (uint)((1 << (int)bits) - 1);
		for (int j = 0; j < count; j++)
		{
			// Casting to ushort and masking keeps only the low bits of the two's complement form;
			// with bits 6, -1 is written as 111111.
			accumulator = (accumulator << (int)bits) | ((ushort)values[valueOffset + j] & mask);
			bitCount += bits;
			while (bitCount >= 8)
			{
				bitCount -= 8u;
				output[position++] = (byte)(accumulator >> (int)bitCount);
			}
		}
		if (bitCount > 0)
		{
			output[position++] = (byte)(accumulator << 8 - (int)bitCount);
		}
		return length;
	}

	internal int UnpackSigned(short[] values, int valueOffset, uint logN, uint bits, byte[] input, int inputOffset, int maxLength)
	{
		int count = 1 << (int)logN;
		int length = (int)(count * (long)bits + 7L >> 3);
		if (length > maxLength)
		{
			return 0;
		}
		int position = inputOffset;
		int index = 0;
		uint accumulator = 0u;
		uint bitCount = 0u;
		uint mask = (1u << (int)bits) - 1;
		uint signBit = 1u << (int)bits - 1;
		while (index < count)
		{
			accumulator = (accumulator << 8) | input[position++];
			bitCount += 8;
			// The index check stops once count values are read, so padding bits in the last byte
			// are never decoded as a value.
			for (; bitCount >= bits && index < count; index++)
			{
				bitCount -= bits;
				uint value = (accumulator >> (int)bitCount) & mask;
				// ORing in the negated sign bit sign-extends the field. With bits 6, field 63
				// gives 63 | 0xFFFFFFE0 = -1, and field 32 gives -32, the one value rejected
				// below.
				value |= (uint)(-(long)(value & signBit));
				value |= (uint)(-(long)(value & signBit));
				if (value == (uint)(-(long)signBit))
				{
					return 0;
				}
				value |= (uint)(-(long)(value & signBit));
				values[valueOffset + index] = (short)value;
			}
		}
		if (((int)accumulator & ((1 << (int)bitCount) - 1)) != 0)
		{
			return 0;
		}
		return length;
	}

	internal int PackSignedBytes(byte[] output, int outputOffset, int maxLength, sbyte[] values, int valueOffset, uint logN, uint bits)
	{
		int count = 1 << (int)logN;
		int maxValue = (1 << (int)bits - 1) - 1;
		int minValue = -maxValue;
		for (int i = 0; i < count; i++)
		{
			if (values[valueOffset + i] < minValue || values[valueOffset + i] > maxValue)
			{
				return 0;
			}
		}
		int length = (int)(count * (long)bits + 7L >> 3);
		if (output == null)
		{
			return length;
		}
		if (length > maxLength)
		{
			return 0;
		}
		int position = outputOffset;
		uint accumulator = 0u;
		uint bitCount = 0u;
		uint mask = (uint)((1 << (int)bits) - 1);
		for (int j = 0; j < count; j++)
		{
			// Same layout as PackSigned, with sbyte values cast to byte before masking.
			accumulator = (accumulator << (int)bits) | ((byte)values[valueOffset + j] & mask);
			bitCount += bits;
			while (bitCount >= 8)
			{
				bitCount -= 8u;
				output[position++] = (byte)(accumulator >> (int)bitCount);
			}
		}
		if (bitCount > 0)
		{
			output[position++] = (byte)(accumulator << 8 - (int)bitCount);
		}
		return length;
	}

	internal int UnpackSignedBytes(sbyte[] values, int valueOffset, uint logN, uint bits, byte[] input, int inputOffset, int maxLength)
	{
		int count = 1 << (int)logN;
		int length = (int)(count * (long)bits + 7L >> 3);
		if (length > maxLength)
		{
			return 0;
		}
		int position = inputOffset;
		int index = 0;
		uint accumulator = 0u;
		uint bitCount = 0u;
		uint mask = (1u << (int)bits) - 1;
		uint signBit = 1u << (int)bits - 1;
		while (index < count)
		{
			accumulator = (accumulator << 8) | input[position++];
			bitCount += 8;
			for (; bitCount >= bits && index < count; index++)
			{
				bitCount -= bits;
				uint value = (accumulator >> (int)bitCount) & mask;
				value |= (uint)(-(long)(value & signBit));
				if (value == (uint)(-(long)signBit))
				{
					return 0;
				}
				values[valueOffset + index] = (sbyte)value;
			}
		}
		if (((int)accumulator & ((1 << (int)bitCount) - 1)) != 0)
		{
			return 0;
		}
		return length;
	}

	internal int PackCoefficients(byte[] output, int outputOffset, int maxLength, short[] values, int valueOffset, uint logN)
	{
		int count = 1 << (int)logN;
		int position = outputOffset;
		for (int i = 0; i < count; i++)
		{
			// The 2047 bound keeps the unary high part at most 15 zeros. Each value then adds at
			// most 24 bits to at most 7 leftover ones, which fits the 32-bit accumulator.
			if (values[valueOffset + i] < -2047 || values[valueOffset + i] > 2047)
			{
				return 0;
			}
		}
		uint accumulator = 0u;
		uint bitCount = 0u;
		int written = 0;
		for (int i = 0; i < count; i++)
		{
			// Each value is a sign bit, the low 7 magnitude bits, then magnitude >> 7 zero bits
			// and a closing 1. For example, -300 (2*128 + 44) becomes 1, 0101100, 0, 0, 1: eleven
			// bits.
			accumulator <<= 1;
			int value = values[valueOffset + i];
			// Zero is always written with sign 0, which matches UnpackCoefficients rejecting a set
			// sign with zero magnitude.
			if (value < 0)
			{
				value = -value;
				accumulator |= 1u;
			}
			uint magnitude = (uint)value;
			accumulator <<= 7;
			accumulator |= magnitude & 0x7Fu;
			magnitude >>= 7;
			bitCount += 8;
			accumulator <<= (int)magnitude + 1;
			accumulator |= 1u;
			bitCount += magnitude + 1;
			while (bitCount >= 8)
			{
				bitCount -= 8;
				// With null output the loop still counts bytes, so the return value is the encoded
				// size.
				if (output != null)
				{
					if (written >= maxLength)
					{
						return 0;
					}
					output[position + written] = (byte)(accumulator >> (int)bitCount);
				}
				written++;
			}
		}
		if (bitCount > 0)
		{
			if (output != null)
			{
				if (written >= maxLength)
				{
					return 0;
				}
				output[position + written] = (byte)(accumulator << 8 - (int)bitCount);
			}
			written++;
		}
		return written;
	}

	internal int UnpackCoefficients(short[] values, int valueOffset, uint logN, byte[] input, int inputOffset, int maxLength)
	{
		int count = 1 << (int)logN;
		int position = inputOffset;
		uint accumulator = 0u;
		uint bitCount = 0u;
		int consumed = 0;
		for (int i = 0; i < count; i++)
		{
			if (consumed >= maxLength)
			{
				return 0;
			}
			accumulator = (accumulator << 8) | input[position + consumed];
			consumed++;
			// After the new byte is read, the 8 bits just above the bitCount unread ones are the
			// sign and the low 7 bits. Bytes 10101100 00100000 give sign set and 44; then two
			// zeros add 256, and the 1 ends the value at -300.
			uint head = accumulator >> (int)bitCount;
			uint sign = head & 0x80u;
			uint magnitude = head & 0x7Fu;
			while (true)
			{
				if (bitCount == 0)
				{
					if (consumed >= maxLength)
					{
						return 0;
					}
					accumulator = (accumulator << 8) | input[position + consumed];
					consumed++;
					bitCount = 8u;
				}
				bitCount--;
				if (((accumulator >> (int)bitCount) & 1u) != 0)
				{
					break;
				}
				// Each zero bit adds 128, and passing 2047 fails at once instead of reading
				// further.
				magnitude += 128u;
				if (magnitude > 2047)
				{
					return 0;
				}
			}
			if (sign != 0 && magnitude == 0)
			{
				return 0;
			}
			values[valueOffset + i] = (short)((sign != 0) ? (uint)(-(int)magnitude) : magnitude);
		}
		if (((int)accumulator & ((1 << (int)bitCount) - 1)) != 0)
		{
			return 0;
		}
		return consumed;
	}
}
