/*
 * Static bit and byte helpers with no state. They pack bool arrays into integers through BitArray,
 * read 16- to 64-bit integers from byte buffers in big- or little-endian order, and write 32- and
 * 64-bit values back. They also saturate ints into a byte or n-bit range and copy four-byte
 * groups. Overloads without an offset work from index 0. Some IList<byte> overloads first ask
 * ArrayCopier.TryGetArray for a byte[] and otherwise index element by element. Apart from
 * ReadBits, no method checks offsets, so an out-of-range offset throws from the indexer.
 */
using System.Collections;
using System.Collections.Generic;

internal static class BinaryHelpers2
{
	public static int ShiftLeftNine(int value)
	{
		return value << 9;
	}

	public static byte GetBit(int value, int bit)
	{
		// C# uses only the low five bits of an int shift count, so bit 33 tests bit 1; GetBit(6,
		// 1) returns 1 and GetBit(6, 0) returns 0.
		if ((value & (1 << bit)) == 0)
		{
			return 0;
		}
		return 1;
	}

	public static byte[] BoolsToBytes(bool[] bits)
	{
		// bits[0] lands in the least significant bit, so {true, false, true} gives 5; CopyTo
		// throws when more than 8 bits do not fit the one-byte array.
		BitArray bitArray = new BitArray(bits);
		byte[] array = new byte[1];
		bitArray.CopyTo(array, 0);
		return array;
	}

	public static int BoolsToInt(bool[] bits)
	{
		// Same packing into one int: {false, true} gives 2, and more than 32 bits make CopyTo
		// throw.
		BitArray bitArray = new BitArray(bits);
		int[] array = new int[1];
		bitArray.CopyTo(array, 0);
		return array[0];
	}

	public static int ReadBits(BitArray bits, int start, int count, bool flag)
	{
		int end = start + count;
		// A range that runs past the end yields 0, which cannot be told apart from a range of
		// cleared bits.
		if (end > bits.Count)
		{
			return 0;
		}
		bool[] array = new bool[count];
		// The bit at start becomes bit 0 of the result, so start 4 and count 3 over bits true,
		// false, true returns 5.
		for (int i = start; i < end; i++)
		{
			array[i - start] = bits[i];
		}
		return BoolsToInt(array);
	}

	public static int ReadBits(BitArray bits, int start, int count)
	{
		return ReadBits(bits, start, count, false);
	}

	public static byte ClampToByte(int value)
	{
		// -256 masks every bit above the low eight, so any value outside 0..255 takes the
		// saturating branch.
		if ((value & -256) != 0)
		{
			// The arithmetic shift of -value is -1 for values above 255 and 0 for negatives, so
			// 300 becomes 255 and -5 becomes 0.
			return (byte)((-value >> 31) & 0xFF);
		}
		return (byte)value;
	}

	public static long ClampToUnsignedBits(int value, int bitCount)
	{
		// Same saturation for a bitCount-bit range: with bitCount 10, 2000 becomes 1023 and -3
		// becomes 0, returned as a non-negative long.
		if ((value & ~((1 << bitCount) - 1)) != 0)
		{
			return 0xFFFFFFFFu & ((-value >> 31) & ((1 << bitCount) - 1));
		}
		return 0xFFFFFFFFu & (uint)value;
	}

	public static void WriteBigEndianInt32(byte[] buffer, int value, int offset)
	{
		// Most significant byte first: 0x01020304 is stored as 01 02 03 04.
		buffer[offset] = (byte)(value >> 24);
		buffer[offset + 1] = (byte)(value >> 16);
		buffer[offset + 2] = (byte)(value >> 8);
		buffer[offset + 3] = (byte)value;
	}

	public static void WriteBigEndianInt32(IList<byte> buffer, int value, int offset)
	{
		// When TryGetArray yields a byte array, the write goes through the array overload.
		if (ArrayCopier.TryGetArray(buffer, out var array))
		{
			WriteBigEndianInt32(array, value, offset);
			return;
		}
		buffer[offset] = (byte)(value >> 24);
		buffer[offset + 1] = (byte)(value >> 16);
		buffer[offset + 2] = (byte)(value >> 8);
		buffer[offset + 3] = (byte)value;
	}

	public static void CopyFourBytes(byte[] target, byte[] source, int targetOffset, int sourceOffset)
	{
		for (int i = 0; i < 4; i++)
		{
			target[targetOffset + i] = source[sourceOffset + i];
		}
	}

	public static void CopyFourBytes(IList<byte> target, IList<byte> source, int targetOffset, int sourceOffset)
	{
		for (int i = 0; i < 4; i++)
		{
			target[targetOffset + i] = source[sourceOffset + i];
		}
	}

	public static void CopyFourBytes(IList<byte> target, byte[] source, int targetOffset, int sourceOffset)
	{
		if (ArrayCopier.TryGetArray(target, out var array))
		{
			global::System.Array.Copy(source, sourceOffset, array, targetOffset, 4);
			return;
		}
		for (int i = 0; i < 4; i++)
		{
			target[targetOffset + i] = source[sourceOffset + i];
		}
	}

	public static void CopyFourBytes(byte[] target, IList<byte> source, int targetOffset, int sourceOffset)
	{
		for (int i = 0; i < 4; i++)
		{
			target[targetOffset + i] = source[sourceOffset + i];
		}
	}

	public static void CopyFourBytes(byte[] target, byte[] source, int targetOffset)
	{
		global::System.Array.Copy(source, 0, target, targetOffset, 4);
	}

	public static void WriteLittleEndianInt32(IList<byte> buffer, int value, int offset)
	{
		// Least significant byte first: 0x01020304 is stored as 04 03 02 01.
		buffer[offset + 3] = (byte)(value >> 24);
		buffer[offset + 2] = (byte)(value >> 16);
		buffer[offset + 1] = (byte)(value >> 8);
		buffer[offset] = (byte)value;
	}

	public static void WriteLittleEndianInt32(byte[] buffer, int value)
	{
		buffer[3] = (byte)(value >> 24);
		buffer[2] = (byte)(value >> 16);
		buffer[1] = (byte)(value >> 8);
		buffer[0] = (byte)value;
	}

	public static void WriteBigEndianInt64(byte[] buffer, ulong value, int offset)
	{
		buffer[offset] = (byte)(value >> 56);
		buffer[offset + 1] = (byte)(value >> 48);
		buffer[offset + 2] = (byte)(value >> 40);
		buffer[offset + 3] = (byte)(value >> 32);
		buffer[offset + 4] = (byte)(value >> 24);
		buffer[offset + 5] = (byte)(value >> 16);
		buffer[offset + 6] = (byte)(value >> 8);
		buffer[offset + 7] = (byte)value;
	}

	public static void WriteBigEndianInt64(byte[] buffer, ulong value)
	{
		WriteBigEndianInt64(buffer, value, 0);
	}

	public static byte[] ToBigEndianBytes(int value)
	{
		byte[] array = new byte[4];
		WriteBigEndianInt32(array, value, 0);
		return array;
	}

	public static byte[] ToLittleEndianBytes(int value)
	{
		byte[] array = new byte[4];
		WriteLittleEndianInt32(array, value);
		return array;
	}

	public static int PackBytes(int highest, int high, int low, int lowest)
	{
		// Arguments are not masked to 8 bits, so callers must pass 0..255 or extra bits spill into
		// higher bytes; PackBytes(1, 2, 3, 4) is 0x01020304.
		return (highest << 24) | (high << 16) | (low << 8) | lowest;
	}

	public static int ReadBigEndianInt16(byte[] buffer, int offset)
	{
		return (buffer[offset] << 8) | buffer[offset + 1];
	}

	public static int ReadBigEndianInt16(byte[] buffer)
	{
		return ReadBigEndianInt16(buffer, 0);
	}

	public static int ReadBigEndianInt24(byte[] buffer, int offset)
	{
		return (buffer[offset] << 16) | (buffer[offset + 1] << 8) | buffer[offset + 2];
	}

	public static int ReadBigEndianInt24(byte[] buffer)
	{
		return ReadBigEndianInt24(buffer, 0);
	}

	public static int ReadBigEndianInt32(byte[] buffer, int offset)
	{
		// A first byte of 0x80 or more lands in the sign bit and the result is negative.
		return (buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | buffer[offset + 3];
	}

	public static int ReadBigEndianInt32(byte[] buffer)
	{
		return ReadBigEndianInt32(buffer, 0);
	}

	public static long ReadBigEndianInt64(byte[] buffer, int offset)
	{
		// Each byte is widened to long before shifting, because an int shift by 56 would use only
		// the low five bits and shift by 24.
		return ((long)buffer[offset] << 56) | ((long)buffer[offset + 1] << 48) | ((long)buffer[offset + 2] << 40) | ((long)buffer[offset + 3] << 32) | ((long)buffer[offset + 4] << 24) | ((long)buffer[offset + 5] << 16) | ((long)buffer[offset + 6] << 8) | buffer[offset + 7];
	}

	public static long ReadBigEndianInt64(byte[] buffer)
	{
		return ReadBigEndianInt64(buffer, 0);
	}

	public static int ReverseByteOrder(int value)
	{
		// Swaps the four bytes, so 0x11223344 becomes 0x44332211; the long mask keeps the top
		// byte's shift free of sign bits.
		return (int)(((value & 0xFF) << 24) | ((value & 0xFF00) << 8) | ((value & 0xFF0000) >> 8) | ((value & 0xFF000000L) >> 24));
	}

	public static int ReadLittleEndianInt16(byte[] buffer, int offset)
	{
		return (buffer[offset + 1] << 8) | buffer[offset];
	}

	public static int ReadLittleEndianInt16(byte[] buffer)
	{
		return ReadLittleEndianInt16(buffer, 0);
	}

	public static int ReadLittleEndianInt24(byte[] buffer, int offset)
	{
		return (buffer[offset + 2] << 16) | (buffer[offset + 1] << 8) | buffer[offset];
	}

	public static int ReadLittleEndianInt24(byte[] buffer)
	{
		return ReadLittleEndianInt24(buffer, 0);
	}

	public static int ReadLittleEndianInt32(IList<byte> buffer, int offset)
	{
		return (buffer[offset + 3] << 24) | (buffer[offset + 2] << 16) | (buffer[offset + 1] << 8) | buffer[offset];
	}

	public static int ReadLittleEndianInt32(byte[] buffer)
	{
		return ReadLittleEndianInt32(buffer, 0);
	}

	public static long ReadLittleEndianInt64(byte[] buffer, int offset)
	{
		return ((long)buffer[offset + 7] << 56) | ((long)buffer[offset + 6] << 48) | ((long)buffer[offset + 5] << 40) | ((long)buffer[offset + 4] << 32) | ((long)buffer[offset + 3] << 24) | ((long)buffer[offset + 2] << 16) | ((long)buffer[offset + 1] << 8) | buffer[offset];
	}

	public static long ReadLittleEndianInt64(byte[] buffer)
	{
		return ReadLittleEndianInt64(buffer, 0);
	}

	public static int ReadByteAt(byte[] buffer, int offset)
	{
		return buffer[offset];
	}

	public static int ReadByteAt(byte[] buffer)
	{
		return ReadByteAt(buffer, 0);
	}

	public static int ReplicateByte(int value)
	{
		// 16843009 is 0x01010101, so 0xAB becomes 0xABABABAB; inputs above 255 carry into
		// neighbouring bytes.
		return value * 16843009;
	}

	public static int GetTableValue(bool inverted, byte probability)
	{
		// inverted reads the mirrored entry, so probability 10 reads BitCosts[245] instead of
		// BitCosts[10].
		if (inverted)
		{
			return ArithmeticTables.BitCosts[255 - probability];
		}
		return ArithmeticTables.BitCosts[probability];
	}
}
