/*
 * Swaps byte order of 16- and 32-bit integers and offers small bit helpers for masking, testing,
 * toggling and counting set bits.
 */
using System;

static class EndianConverter
{
	/// <summary>
	/// Signed overloads cast to unsigned and back, so the shifts move raw bits with no sign
	/// extension.
	/// </summary>
	public static int ReverseBytesInt32(int value)
	{
		return (int)ReverseBytesUInt32((uint)value);
	}

	[CLSCompliant(false)]
	public static uint ReverseBytesUInt32(uint value)
	{
		// Each byte is masked, then shifted to its mirror position; e.g. 0x11223344 becomes
		// 0x44332211.
		return ((value & 0x000000FF) << 24)
				| ((value & 0x0000FF00) << 8)
				| ((value & 0x00FF0000) >> 8)
				| ((value & 0xFF000000) >> 24);
	}

	public static short ReverseBytesInt16(short value)
	{
		return (short)ReverseBytesUInt16((ushort)value);
	}

	[CLSCompliant(false)]
	public static ushort ReverseBytesUInt16(ushort value)
	{
		return (ushort)(((value & 0x00FF) << 8)
				| ((value & 0xFF00) >> 8));
	}

	/// <summary>
	/// Sets the bits of b in a when state is true and clears them otherwise; e.g. a=0b1010,
	/// b=0b0011 gives 0b1011 or 0b1000.
	/// </summary>
	public static int MergeBits(int a, int b, bool state)
	{
		if (state)
		{
			return a | b;
		}
		return a & ~b;
	}

	public static bool AnyBitSet(int a, int b)
	{
		return (a & b) != 0;
	}

	public static int ExclusiveOr(int a, int b)
	{
		return a ^ b;
	}

	/// <summary>
	/// Parallel count: each step adds neighbouring fields of 1, 2, 4, 8 and then 16 bits, so 0xFF
	/// ends as 8.
	/// </summary>
	public static int CountSetBitsInt32(int v)
	{
		v = (v & 0x55555555) + ((v >> 1) & 0x55555555);
		v = (v & 0x33333333) + ((v >> 2) & 0x33333333);
		v = (v & 0x0F0F0F0F) + ((v >> 4) & 0x0F0F0F0F);
		v = (v & 0x00FF00FF) + ((v >> 8) & 0x00FF00FF);
		v = (v & 0x0000FFFF) + ((v >> 16) & 0x0000FFFF);
		return v;
	}

	public static int CountSetBitsInt64(long x)
	{
		x = (x & 0x5555555555555555L) + ((x >> 1) & 0x5555555555555555L);
		x = (x & 0x3333333333333333L) + ((x >> 2) & 0x3333333333333333L);
		x = (x & 0x0F0F0F0F0F0F0F0FL) + ((x >> 4) & 0x0F0F0F0F0F0F0F0FL);
		x = (x & 0x00FF00FF00FF00FFL) + ((x >> 8) & 0x00FF00FF00FF00FFL);
		x = (x & 0x0000FFFF0000FFFFL) + ((x >> 16) & 0x0000FFFF0000FFFFL);
		x = (x & 0x00000000FFFFFFFFL) + ((x >> 32) & 0x00000000FFFFFFFFL);
		return (int)x;
	}
}
