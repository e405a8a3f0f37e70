/*
 * Static integer bit helpers: byte-order reversal for 16- and 32-bit values, with the signed
 * overloads going through the unsigned ones, mask set, clear, test and toggle operations, and
 * population counts.
 */
using System;

internal static class BitOps
{
	public static int ReverseBytes(int value)
	{
		return (int)BitOps.ReverseBytes((uint)value);
	}

	[CLSCompliant(false)]
	public static uint ReverseBytes(uint value)
	{
		// Each byte is masked and shifted to its mirrored position, so 0x11223344 becomes
		// 0x44332211.
		return (value & 255U) << 24 | (value & 65280U) << 8 | (value & 16711680U) >> 8 | (value & 4278190080U) >> 24;
	}

	public static short ReverseBytes(short value)
	{
		return (short)BitOps.ReverseBytes((ushort)value);
	}

	[CLSCompliant(false)]
	public static ushort ReverseBytes(ushort value)
	{
		return (ushort)(((int)value & 255) << 8 | ((int)value & 65280) >> 8);
	}

	public static int SetBits(int value, int mask, bool set)
	{
		if (set)
		{
			return value | mask;
		}
		return value & ~mask;
	}

	public static bool HasBits(int value, int mask)
	{
		return (value & mask) != 0;
	}

	public static int FlipBits(int value, int mask)
	{
		return value ^ mask;
	}

	/// <summary>
	/// Sums bits in parallel by adding neighbouring fields of 1, 2, 4, 8 and then 16 bits. Unsigned
	/// shifts stop the sign bit from spreading. For example, 11 (binary 1011) gives 3, and -1 gives
	/// 32.
	/// </summary>
	public static int PopCount(int value)
	{
		value = (value & 1431655765) + ((int)((uint)value >> 1) & 1431655765);
		value = (value & 858993459) + ((int)((uint)value >> 2) & 858993459);
		value = (value & 252645135) + ((int)((uint)value >> 4) & 252645135);
		value = (value & 16711935) + ((int)((uint)value >> 8) & 16711935);
		value = (value & 65535) + ((int)((uint)value >> 16) & 65535);
		return value;
	}

	/// <summary>
	/// Uses the same pairwise summing in six steps up to 32-bit fields, giving at most 64.
	/// </summary>
	public static int PopCount(long value)
	{
		value = (value & 6148914691236517205L) + ((value >> 1) & 6148914691236517205L);
		value = (value & 3689348814741910323L) + ((value >> 2) & 3689348814741910323L);
		value = (value & 1085102592571150095L) + ((value >> 4) & 1085102592571150095L);
		value = (value & 71777214294589695L) + ((value >> 8) & 71777214294589695L);
		value = (value & 281470681808895L) + ((value >> 16) & 281470681808895L);
		value = (value & 4294967295L) + ((value >> 32) & 4294967295L);
		return (int)value;
	}
}
