/*
 * Static helpers for byte-order swapping, bit masking, population counts and bit reversal on
 * fixed-width integers. Each result depends only on the arguments.
 */
using System;

internal static class BitHelpers
{
	public static int SwapInt32Bytes(int value)
	{
		return (int)SwapUInt32Bytes((uint)value);
	}

	[CLSCompliant(false)]
	public static uint SwapUInt32Bytes(uint value)
	{
		// Moves each of the four bytes to its mirror position, so 0x12345678 becomes 0x78563412.
		// The signed overload reinterprets the same bits, so negative inputs swap the same way.
		return ((value & 0xFF) << 24) | ((value & 0xFF00) << 8) | ((value & 0xFF0000u) >> 8) | ((value & 0xFF000000u) >> 24);
	}

	public static short SwapInt16Bytes(short value)
	{
		return (short)SwapUInt16Bytes((ushort)value);
	}

	[CLSCompliant(false)]
	public static ushort SwapUInt16Bytes(ushort value)
	{
		return (ushort)(((value & 0xFF) << 8) | ((value & 0xFF00) >> 8));
	}

	/// <summary>
	/// Sets or clears every bit of mask. Value 0b1010 with mask 0b0011 gives 0b1011 when set and
	/// 0b1000 when cleared.
	/// </summary>
	public static int MergeBits(int value, int mask, bool set)
	{
		if (set)
		{
			return value | mask;
		}
		return value & ~mask;
	}

	public static bool IntersectsBits(int left, int right)
	{
		return (left & right) != 0;
	}

	public static int XorBits(int left, int right)
	{
		return left ^ right;
	}

	public static int CountBits32(int value)
	{
		// Each step adds neighbouring bit fields of doubling width until one sum remains, so 0xF0
		// ends as 4. The mask applied after each shift drops the sign bits that an arithmetic
		// shift copies in, so negative inputs still count correctly.
		value = (value & 0x55555555) + ((value >> 1) & 0x55555555);
		value = (value & 0x33333333) + ((value >> 2) & 0x33333333);
		value = (value & 0xF0F0F0F) + ((value >> 4) & 0xF0F0F0F);
		value = (value & 0xFF00FF) + ((value >> 8) & 0xFF00FF);
		return (value & 0xFFFF) + ((value >> 16) & 0xFFFF);
	}

	public static int CountBits64(long value)
	{
		value = (value & 0x5555555555555555L) + ((value >> 1) & 0x5555555555555555L);
		value = (value & 0x3333333333333333L) + ((value >> 2) & 0x3333333333333333L);
		value = (value & 0xF0F0F0F0F0F0F0FL) + ((value >> 4) & 0xF0F0F0F0F0F0F0FL);
		value = (value & 0xFF00FF00FF00FFL) + ((value >> 8) & 0xFF00FF00FF00FFL);
		value = (value & 0xFFFF0000FFFFL) + ((value >> 16) & 0xFFFF0000FFFFL);
		return (int)((value & 0xFFFFFFFFu) + ((value >> 32) & 0xFFFFFFFFu));
	}

	public static byte ReverseBits8(byte value)
	{
		// Swaps the nibbles, then the bit pairs within each nibble, then adjacent bits. So 0x01
		// becomes 0x80 and 0xB4 becomes 0x2D.
		int num = (value >> 4) | ((value & 0xF) << 4);
		num = ((num & 0xCC) >> 2) | ((num & 0x33) << 2);
		return (byte)(((num & 0xAA) >> 1) | ((num & 0x55) << 1));
	}
}
