/*
 * Branch-light 32-bit bit helpers built from shifts, masks and one multiplication, sharing only
 * the read-only DeBruijnPositions table. Most signed and unsigned pairs differ only by a cast to
 * the other type, while the rotations are written out twice. Reverse runs three RF0.v steps and
 * then ReverseBytes.
 */
using System;

internal static class BitOperations
{
	[CLSCompliant(false)]
	public static uint HighestOneBit(uint value)
	{
		// Smears the top set bit into every lower bit, so subtracting value >> 1 leaves just that
		// bit: 10 becomes 15, and 15 - 7 = 8, while 0 stays 0.
		value |= value >> 1;
		value |= value >> 2;
		value |= value >> 4;
		value |= value >> 8;
		value |= value >> 16;
		return value - (value >> 1);
	}

	public static int HighestOneBit(int d)
	{
		return (int)BitOperations.HighestOneBit((uint)d);
	}

	[CLSCompliant(false)]
	public static uint LowestOneBit(uint value)
	{
		return (uint)BitOperations.LowestOneBit((int)value);
	}

	public static int LowestOneBit(int d)
	{
		// The AND keeps only the lowest set bit; 0 gives 0 and int.MinValue gives itself.
		return d & -d;
	}

	public static int NumberOfLeadingZeros(int d)
	{
		if (d <= 0)
		{
			// Zero gives 32 since ~0 >> 26 is -1; a negative d has ~d >> 26 in 0..31, so the AND
			// yields 0.
			return (~d >> 26) & 32;
		}
		uint num = (uint)d;
		int num2 = 1;
		if (num >> 16 == 0u)
		{
			num2 += 16;
			num <<= 16;
		}
		if (num >> 24 == 0u)
		{
			num2 += 8;
			num <<= 8;
		}
		if (num >> 28 == 0u)
		{
			num2 += 4;
			num <<= 4;
		}
		if (num >> 30 == 0u)
		{
			num2 += 2;
			num <<= 2;
		}
		num2 -= (int)(num >> 31);
		return num2;
	}

	public static int NumberOfTrailingZeros(int d)
	{
		byte b = BitOperations.DeBruijnPositions[(int)((uint)((d & -d) * 251226722) >> 27)];
		// Evaluates to -1 only for d = 0, turning that case's table value 31 into 32; otherwise it
		// is 0 and the table value is returned unchanged.
		int num = ((d & 65535) | (int)((uint)d >> 16)) - 1 >> 31;
		return b - num;
	}

	public static int BitCount(int d)
	{
		return BitOperations.BitCount((uint)d);
	}

	[CLSCompliant(false)]
	public static int BitCount(uint value)
	{
		value -= (value >> 1) & 1431655765u;
		value = (value & 858993459u) + ((value >> 2) & 858993459u);
		value = (value + (value >> 4)) & 252645135u;
		value += value >> 8;
		value += value >> 16;
		value &= 63u;
		return (int)value;
	}

	public static int Reverse(int value)
	{
		return (int)BitOperations.Reverse((uint)value);
	}

	[CLSCompliant(false)]
	public static uint Reverse(uint value)
	{
		value = RF0.v(value, 1431655765u, 1);
		value = RF0.v(value, 858993459u, 2);
		value = RF0.v(value, 252645135u, 4);
		return BitOperations.ReverseBytes(value);
	}

	public static int ReverseBytes(int i)
	{
		return (int)BitOperations.ReverseBytes((uint)i);
	}

	[CLSCompliant(false)]
	public static uint ReverseBytes(uint value)
	{
		return BitOperations.RotateLeft(value & 4278255360u, 8) | BitOperations.RotateLeft(value & 16711935u, 24);
	}

	public static int RotateLeft(int value, int distance)
	{
		return value << distance | (int)((uint)value >> (32 - distance));
	}

	[CLSCompliant(false)]
	public static uint RotateLeft(uint value, int distance)
	{
		return value << distance | value >> (32 - distance);
	}

	public static int RotateRight(int value, int distance)
	{
		return (int)((uint)value >> distance) | value << (32 - distance);
	}

	[CLSCompliant(false)]
	public static uint RotateRight(uint value, int distance)
	{
		return value >> distance | value << (32 - distance);
	}

	private static readonly byte[] DeBruijnPositions = new byte[]
	{
		31,
		0,
		27,
		1,
		28,
		13,
		23,
		2,
		29,
		21,
		19,
		14,
		24,
		16,
		3,
		7,
		30,
		26,
		12,
		22,
		20,
		18,
		15,
		6,
		25,
		11,
		17,
		5,
		10,
		4,
		9,
		8
	};
}
