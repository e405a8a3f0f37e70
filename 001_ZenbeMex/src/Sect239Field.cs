/*
 * Arithmetic in the binary field GF(2^239). Elements are four ulong words with word 0 lowest,
 * holding 239 bits, and unreduced products take eight words. Multiply, Square and their variants
 * build an eight-word product with MultiplyWide or SquareWide. Reduce then folds it back using
 * x^239 = x^158 + 1, as its shifts show. Invert chains squarings and multiplies, while MultiplyAdd
 * and SquareAdd XOR the unreduced product into an eight-word accumulator.
 */
using System;

internal static class Sect239Field
{
	public static void Xor(ulong[] d, ulong[] e, ulong[] x)
	{
		x[0] = d[0] ^ e[0];
		x[1] = d[1] ^ e[1];
		x[2] = d[2] ^ e[2];
		x[3] = d[3] ^ e[3];
	}

	public static void XorAccumulate(ulong[] d, ulong[] e, ulong[] x)
	{
		x[0] ^= d[0] ^ e[0];
		x[1] ^= d[1] ^ e[1];
		x[2] ^= d[2] ^ e[2];
		x[3] ^= d[3] ^ e[3];
	}

	public static void XorWide(ulong[] d, ulong[] e, ulong[] x)
	{
		x[0] = d[0] ^ e[0];
		x[1] = d[1] ^ e[1];
		x[2] = d[2] ^ e[2];
		x[3] = d[3] ^ e[3];
		x[4] = d[4] ^ e[4];
		x[5] = d[5] ^ e[5];
		x[6] = d[6] ^ e[6];
		x[7] = d[7] ^ e[7];
	}

	/// <summary>
	/// Adding one in this field flips bit 0.
	/// </summary>
	public static void AddOne(ulong[] d, ulong[] e)
	{
		e[0] = d[0] ^ 1;
		e[1] = d[1];
		e[2] = d[2];
		e[3] = d[3];
	}

	public static void XorInto(ulong[] d, ulong[] e)
	{
		e[0] ^= d[0];
		e[1] ^= d[1];
		e[2] ^= d[2];
		e[3] ^= d[3];
	}

	public static ulong[] DecodeField(BigNumber d)
	{
		return BitOps.FromBigInteger(239, d);
	}

	/// <summary>
	/// Sets e to d, then applies e = e^4 + d 119 times, giving the sum of d^(4^i) for i from 0 to
	/// 119. d and e must be different arrays, since d is read on every pass.
	/// </summary>
	public static void SquareRoot(ulong[] d, ulong[] e)
	{
		ulong[] array = ArrayUtil.CreateWide64();
		ArrayUtil.Copy64(d, e);
		for (int i = 1; i < 239; i += 2)
		{
			SquareWide(e, array);
			Reduce(array, e);
			SquareWide(e, array);
			Reduce(array, e);
			XorInto(d, e);
		}
	}

	public static void Invert(ulong[] d, ulong[] e)
	{
		// Zero has no inverse and throws. The chain raises d to 2^k - 1 for k = 2, 3, 6, 7, 14,
		// 28, 29, 58, 59, 118, 119 and 238, and the final squaring gives d^(2^239 - 2), which is
		// the inverse.
		if (ArrayUtil.IsZero64(d))
		{
			throw new InvalidOperationException();
		}
		ulong[] array = ArrayUtil.Create64();
		ulong[] a = ArrayUtil.Create64();
		Square(d, array);
		Multiply(array, d, array);
		Square(array, array);
		Multiply(array, d, array);
		SquareRepeated(array, 3, a);
		Multiply(a, array, a);
		Square(a, a);
		Multiply(a, d, a);
		SquareRepeated(a, 7, array);
		Multiply(array, a, array);
		SquareRepeated(array, 14, a);
		Multiply(a, array, a);
		Square(a, a);
		Multiply(a, d, a);
		SquareRepeated(a, 29, array);
		Multiply(array, a, array);
		Square(array, array);
		Multiply(array, d, array);
		SquareRepeated(array, 59, a);
		Multiply(a, array, a);
		Square(a, a);
		Multiply(a, d, a);
		SquareRepeated(a, 119, array);
		Multiply(array, a, array);
		Square(array, e);
	}

	public static void Multiply(ulong[] d, ulong[] e, ulong[] x)
	{
		ulong[] y = ArrayUtil.CreateWide64();
		MultiplyWide(d, e, y);
		Reduce(y, x);
	}

	public static void MultiplyAdd(ulong[] d, ulong[] e, ulong[] x)
	{
		ulong[] y = ArrayUtil.CreateWide64();
		MultiplyWide(d, e, y);
		XorWide(x, y, x);
	}

	public static void MultiplyInto(ulong[] d, ulong[] e, ulong[] x)
	{
		Array.Clear(x, 0, 8);
		MultiplyWide(d, e, x);
	}

	/// <summary>
	/// Folds words 7 down to 4 into the lower words. For example, bit 448 is x^209 times x^239, so
	/// it lands on bits 209 and 367 (word 3 shifted by 17, word 5 shifted by 47). The last step
	/// moves bits 239 and up to bits 0 and 158, and the mask keeps word 3 to 47 bits.
	/// </summary>
	public static void Reduce(ulong[] d, ulong[] e)
	{
		ulong num = d[0];
		ulong num2 = d[1];
		ulong num3 = d[2];
		ulong num4 = d[3];
		ulong num5 = d[4];
		ulong num6 = d[5];
		ulong num7 = d[6];
		ulong num8 = d[7];
		num4 ^= num8 << 17;
		num5 ^= num8 >> 47;
		num6 ^= num8 << 47;
		num7 ^= num8 >> 17;
		num3 ^= num7 << 17;
		num4 ^= num7 >> 47;
		num5 ^= num7 << 47;
		num6 ^= num7 >> 17;
		num2 ^= num6 << 17;
		num3 ^= num6 >> 47;
		num4 ^= num6 << 47;
		num5 ^= num6 >> 17;
		num ^= num5 << 17;
		num2 ^= num5 >> 47;
		num3 ^= num5 << 47;
		num4 ^= num5 >> 17;
		ulong num9 = num4 >> 47;
		e[0] = num ^ num9;
		e[1] = num2;
		e[2] = num3 ^ (num9 << 30);
		e[3] = (num4 & 0x7FFFFFFFFFFFuL);
	}

	/// <summary>
	/// Reduces only the top word of the four-word window starting at e, folding its bits from 239
	/// upward into the window's bits 0 and 158.
	/// </summary>
	public static void ReduceTop(ulong[] d, int e)
	{
		ulong num = d[e + 3];
		ulong num2 = num >> 47;
		d[e] ^= num2;
		d[e + 2] ^= num2 << 30;
		d[e + 3] = (num & 0x7FFFFFFFFFFFuL);
	}

	public static void SquareFull(ulong[] d, ulong[] e)
	{
		ulong num = BitSpreader.Interleave(d[0], d[1], out var j);
		ulong num6 = BitSpreader.Interleave(d[2], d[3], out var j2);
		ulong num2 = num6 >> 49;
		ulong num3 = (num >> 49) | (num6 << 15);
		num6 ^= num << 15;
		ulong[] array = ArrayUtil.CreateWide64();
		int[] array2 = new int[2] { 39, 120 };
		for (int i = 0; i < array2.Length; i++)
		{
			int num4 = array2[i] >> 6;
			int num5 = array2[i] & 0x3F;
			array[num4] ^= num << num5;
			// Shifting a ulong by -n uses the low six bits of -n, so >> -num5 acts as >> (64 -
			// num5); the offsets 39 and 120 never give a num5 of zero.
			array[num4 + 1] ^= ((num6 << num5) | (num >> -num5));
			array[num4 + 2] ^= ((num3 << num5) | (num6 >> -num5));
			array[num4 + 3] ^= ((num2 << num5) | (num3 >> -num5));
			array[num4 + 4] ^= (num2 >> -num5);
		}
		Reduce(array, e);
		e[0] ^= j;
		e[1] ^= j2;
	}

	public static void Square(ulong[] d, ulong[] e)
	{
		ulong[] array = ArrayUtil.CreateWide64();
		SquareWide(d, array);
		Reduce(array, e);
	}

	public static void SquareAdd(ulong[] d, ulong[] e)
	{
		ulong[] array = ArrayUtil.CreateWide64();
		SquareWide(d, array);
		XorWide(e, array, e);
	}

	/// <summary>
	/// Writes the eight-word unreduced square of d into e.
	/// </summary>
	public static void Copy(ulong[] d, ulong[] e)
	{
		SquareWide(d, e);
	}

	/// <summary>
	/// Always performs at least one squaring: an e of 0 or less still squares once.
	/// </summary>
	public static void SquareRepeated(ulong[] d, int e, ulong[] x)
	{
		ulong[] array = ArrayUtil.CreateWide64();
		SquareWide(d, array);
		Reduce(array, x);
		while (--e > 0)
		{
			SquareWide(x, array);
			Reduce(array, x);
		}
	}

	/// <summary>
	/// The trace depends only on bits 0, 81 and 162.
	/// </summary>
	public static uint Trace(ulong[] d)
	{
		return (uint)(d[0] ^ (d[1] >> 17) ^ (d[2] >> 34)) & 1u;
	}

	private static void CompactWide(ulong[] d)
	{
		ulong num = d[0];
		ulong num2 = d[1];
		ulong num3 = d[2];
		ulong num4 = d[3];
		ulong num5 = d[4];
		ulong num6 = d[5];
		ulong num7 = d[6];
		ulong num8 = d[7];
		d[0] = num ^ (num2 << 60);
		d[1] = (num2 >> 4) ^ (num3 << 56);
		d[2] = (num3 >> 8) ^ (num4 << 52);
		d[3] = (num4 >> 12) ^ (num5 << 48);
		d[4] = (num5 >> 16) ^ (num6 << 44);
		d[5] = (num6 >> 20) ^ (num7 << 40);
		d[6] = (num7 >> 24) ^ (num8 << 36);
		d[7] = num8 >> 28;
	}

	private static void SplitLimbs(ulong[] d, ulong[] e)
	{
		ulong num = d[0];
		ulong num2 = d[1];
		ulong num3 = d[2];
		ulong num4 = d[3];
		e[0] = num & 0xFFFFFFFFFFFFFFFuL;
		e[1] = ((num >> 60) ^ (num2 << 4)) & 0xFFFFFFFFFFFFFFFuL;
		e[2] = ((num2 >> 56) ^ (num3 << 8)) & 0xFFFFFFFFFFFFFFFuL;
		e[3] = (num3 >> 52) ^ (num4 << 12);
	}

	/// <summary>
	/// Two-level Karatsuba over four 60-bit limbs. It forms limb products, products of XORed limb
	/// pairs and products of XORed halves, then combines them by running XORs into the 60-bit slots
	/// of x; CompactWide repacks those slots into 64-bit words. x must be zero on entry, since
	/// every step XORs into it.
	/// </summary>
	private static void MultiplyWide(ulong[] d, ulong[] e, ulong[] x)
	{
		ulong[] array = new ulong[4];
		ulong[] array2 = new ulong[4];
		SplitLimbs(d, array);
		SplitLimbs(e, array2);
		ulong[] array3 = new ulong[8];
		MultiplyWord(array3, array[0], array2[0], x, 0);
		MultiplyWord(array3, array[1], array2[1], x, 1);
		MultiplyWord(array3, array[2], array2[2], x, 2);
		MultiplyWord(array3, array[3], array2[3], x, 3);
		int num = 5;
		while (num > 0)
		{
			x[num] ^= x[num - 1];
			num--;
		}
		MultiplyWord(array3, array[0] ^ array[1], array2[0] ^ array2[1], x, 1);
		MultiplyWord(array3, array[2] ^ array[3], array2[2] ^ array2[3], x, 3);
		int num2 = 7;
		while (num2 > 1)
		{
			x[num2] ^= x[num2 - 2];
			num2--;
		}
		ulong num3 = array[0] ^ array[2];
		ulong num4 = array[1] ^ array[3];
		ulong num5 = array2[0] ^ array2[2];
		ulong num6 = array2[1] ^ array2[3];
		MultiplyWord(array3, num3 ^ num4, num5 ^ num6, x, 3);
		ulong[] array4 = new ulong[3];
		MultiplyWord(array3, num3, num5, array4, 0);
		MultiplyWord(array3, num4, num6, array4, 1);
		ulong num7 = array4[0];
		ulong num8 = array4[1];
		ulong num9 = array4[2];
		x[2] ^= num7;
		x[3] ^= num7 ^ num8;
		x[4] ^= num9 ^ num8;
		x[5] ^= num9;
		CompactWide(x);
	}

	/// <summary>
	/// Carry-less 60-by-60-bit multiply. d becomes a table of x times 0 to 7, and e is read six
	/// bits at a time as two table lookups. The 120-bit result is XORed into y[z] (the low 60 bits)
	/// and y[z + 1].
	/// </summary>
	private static void MultiplyWord(ulong[] d, ulong e, ulong x, ulong[] y, int z)
	{
		d[1] = x;
		d[2] = d[1] << 1;
		d[3] = d[2] ^ x;
		d[4] = d[2] << 1;
		d[5] = d[4] ^ x;
		d[6] = d[3] << 1;
		d[7] = d[6] ^ x;
		uint num = (uint)e;
		ulong num2 = 0uL;
		ulong num3 = d[num & 7] ^ (d[(num >> 3) & 7] << 3);
		int num4 = 54;
		do
		{
			num = (uint)(e >> num4);
			ulong num5 = d[num & 7] ^ (d[(num >> 3) & 7] << 3);
			num3 ^= num5 << num4;
			num2 ^= num5 >> -num4;
		}
		while ((num4 -= 6) > 0);
		// Restores bits that the << 3 lookups push past 64 bits. These bits arise only when bit 59
		// of x is set, which the arithmetic shift of x << 4 turns into an all-ones mask.
		num2 ^= ((e & 0x820820820820820uL) & (ulong)((long)(x << 4) >> 63)) >> 5;
		y[z] ^= num3 & 0xFFFFFFFFFFFFFFFuL;
		y[z + 1] ^= (num3 >> 60) ^ (num2 << 4);
	}

	private static void SquareWide(ulong[] d, ulong[] e)
	{
		BitSpreader.Interleave(d, 0, 4, e, 0);
	}
}
