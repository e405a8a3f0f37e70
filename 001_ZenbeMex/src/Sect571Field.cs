/*
 * Arithmetic on 571-bit binary polynomials held as 9 ulong words, lowest word first, with XOR as
 * addition and reduction by x^571 = x^10 + x^5 + x^2 + 1. ImplMultiply or ImplMultiplyPrecomp
 * first forms each product as 18 unreduced words. That product is then either reduced by Reduce or
 * folded into a wide accumulator. Invert, SquareRoot and SolveQuadratic are built from these
 * steps, using scratch buffers from ElementPool.
 */
using System;

internal static class Sect571Field {
	/// <summary>
	/// Fixed element used only by SolveQuadratic, as the multiplier of the even half.
	/// </summary>
	private static readonly ulong[] RootZ = new ulong[9] { 3161836309350906777uL, 10804290191530228771uL, 14625517132619890193uL, 7312758566309945096uL, 17890083061325672324uL, 8945041530681231562uL, 13695892802195391589uL, 6847946401097695794uL, 541669439031730457uL };

	public static void Add(ulong[] a, ulong[] b, ulong[] result)
	{
		ArrayFactory.ahoh(9, a, b, result);
	}

	private static void AddAt(ulong[] a, int aOffset, ulong[] b, int bOffset, ulong[] result, int resultOffset)
	{
		ArrayFactory.ahoh(9, a, aOffset, b, bOffset, result, resultOffset);
	}

	/// <summary>
	/// Accumulates rather than overwrites: each word becomes result ^ a ^ b, so 1, 2 and 4 in
	/// result, a and b give 7.
	/// </summary>
	public static void AddInto(ulong[] a, ulong[] b, ulong[] result)
	{
		for (int i = 0; i < 9; i++)
		{
			result[i] ^= a[i] ^ b[i];
		}
	}

	private static void AddIntoAt(ulong[] a, int aOffset, ulong[] b, int bOffset, ulong[] result, int resultOffset)
	{
		for (int i = 0; i < 9; i++)
		{
			result[resultOffset + i] ^= a[aOffset + i] ^ b[bOffset + i];
		}
	}

	public static void AddWide(ulong[] a, ulong[] b, ulong[] result)
	{
		ArrayFactory.ahoh(18, a, b, result);
	}

	public static void AddOne(ulong[] value, ulong[] result)
	{
		result[0] = value[0] ^ 1;
		for (int i = 1; i < 9; i++)
		{
			result[i] = value[i];
		}
	}

	public static void CopyElement(ulong[] source, ulong[] target)
	{
		ArrayFactory.ahoi(9, source, target);
	}

	public static ulong[] DecodeElement(BigNumber value)
	{
		return ArrayFactory.ahoi(571, value);
	}

	/// <summary>
	/// Each of the 285 passes (i = 1, 3, …, 569) squares result twice with reduction and then adds
	/// value, so result becomes result^4 + value.
	/// </summary>
	public static void SquareRoot(ulong[] value, ulong[] result)
	{
		ulong[] temp = ElementPool.csws();
		ElementPool.cswr(value, result);
		for (int i = 1; i < 571; i += 2)
		{
			ImplSquare(result, temp);
			Reduce(temp, result);
			ImplSquare(result, temp);
			Reduce(temp, result);
			Add(result, value, result);
		}
	}

	/// <summary>
	/// Raises value to a fixed power using only squarings and products. The first steps give t2 =
	/// v^2, t0 = v^4, t1 = v^8, t0 = v^12, t1 = v^48, t0 = v^60 and then v^62. Throws before any
	/// work when ElementPool.csws(value) is true.
	/// </summary>
	public static void Invert(ulong[] value, ulong[] result)
	{
		if (ElementPool.csws(value))
		{
			throw new InvalidOperationException();
		}
		ulong[] t0 = ElementPool.cswr();
		ulong[] t1 = ElementPool.cswr();
		ulong[] t2 = ElementPool.cswr();
		ReduceCopy(value, t2);
		ReduceCopy(t2, t0);
		ReduceCopy(t0, t1);
		Multiply(t0, t1, t0);
		SquareRepeated(t0, 2, t1);
		Multiply(t0, t1, t0);
		Multiply(t0, t2, t0);
		SquareRepeated(t0, 5, t1);
		Multiply(t0, t1, t0);
		SquareRepeated(t1, 5, t1);
		Multiply(t0, t1, t0);
		SquareRepeated(t0, 15, t1);
		Multiply(t0, t1, t2);
		SquareRepeated(t2, 30, t0);
		SquareRepeated(t0, 30, t1);
		Multiply(t0, t1, t0);
		SquareRepeated(t0, 60, t1);
		Multiply(t0, t1, t0);
		SquareRepeated(t1, 60, t1);
		Multiply(t0, t1, t0);
		SquareRepeated(t0, 180, t1);
		Multiply(t0, t1, t0);
		SquareRepeated(t1, 180, t1);
		Multiply(t0, t1, t0);
		Multiply(t0, t2, result);
	}

	public static void Multiply(ulong[] a, ulong[] b, ulong[] result)
	{
		ulong[] product = ElementPool.csws();
		ImplMultiply(a, b, product);
		Reduce(product, result);
	}

	public static void MultiplyAndAdd(ulong[] a, ulong[] b, ulong[] result)
	{
		ulong[] product = ElementPool.csws();
		ImplMultiply(a, b, product);
		AddWide(result, product, result);
	}

	/// <summary>
	/// Clearing all 18 words is needed because ImplMultiply XORs its partial products into result
	/// instead of assigning them.
	/// </summary>
	public static void MultiplyUnreduced(ulong[] a, ulong[] b, ulong[] result)
	{
		Array.Clear(result, 0, 18);
		ImplMultiply(a, b, result);
	}

	public static void MultiplyWindowed(ulong[] a, ulong[] table, ulong[] result)
	{
		ulong[] product = ElementPool.csws();
		ImplMultiplyPrecomp(a, table, product);
		Reduce(product, result);
	}

	public static void MultiplyWindowedAdd(ulong[] a, ulong[] table, ulong[] result)
	{
		ulong[] product = ElementPool.csws();
		ImplMultiplyPrecomp(a, table, product);
		AddWide(result, product, result);
	}

	/// <summary>
	/// Builds 32 entries of 9 words each. Entry 0 stays zero and entry 1 is value. For k = 1..7,
	/// entry 2k is derived from entry k through ArrayFactory.ahoh and ReduceAt, and entry 2k+1 =
	/// entry 2k + entry 1; for example, k = 3 reads words 27–35 and writes entries 6 and 7.
	/// </summary>
	public static ulong[] Expand(ulong[] value)
	{
		int size = 144;
		ulong[] table = new ulong[size << 1];
		Array.Copy(value, 0, table, 9, 9);
		int offset = 0;
		for (int i = 7; i > 0; i--)
		{
			offset += 18;
			ArrayFactory.ahoh(9, table, offset >> 1, 0uL, table, offset);
			ReduceAt(table, offset);
			AddAt(table, 9, table, offset, table, offset + 9);
		}
		// Fills words 144–287 from the first 144 words; ImplMultiplyPrecomp picks these entries by
		// a byte's high nibble.
		ArrayFactory.ahoh(size, table, 0, 4, 0uL, table, size);
		return table;
	}

	/// <summary>
	/// Bit j of a word i ≥ 9 is x^571·x^(64(i−9)+5+j), so it is added back at left shifts 5, 7, 10
	/// and 15 into word i−9 and at right shifts 59, 57, 54 and 49 into word i−8.
	/// </summary>
	public static void Reduce(ulong[] input, ulong[] result)
	{
		ulong high = input[9];
		ulong word = input[17];
		ulong saved = high;
		// Word 17 spills into word 9, so word 9 is updated here and folded last, after the loop.
		high = saved ^ (word >> 59) ^ (word >> 57) ^ (word >> 54) ^ (word >> 49);
		ulong carry = input[8] ^ (word << 5) ^ (word << 7) ^ (word << 10) ^ (word << 15);
		for (int i = 16; i >= 10; i--)
		{
			word = input[i];
			result[i - 8] = carry ^ (word >> 59) ^ (word >> 57) ^ (word >> 54) ^ (word >> 49);
			carry = input[i - 9] ^ (word << 5) ^ (word << 7) ^ (word << 10) ^ (word << 15);
		}
		word = high;
		result[1] = carry ^ (word >> 59) ^ (word >> 57) ^ (word >> 54) ^ (word >> 49);
		carry = input[0] ^ (word << 5) ^ (word << 7) ^ (word << 10) ^ (word << 15);
		// Bits from 571 up in word 8 (top >> 59, since 571 = 8·64 + 59) fold into word 0 at shifts
		// 0, 2, 5 and 10, and the mask keeps the low 59 bits.
		ulong top = result[8];
		word = top >> 59;
		result[0] = carry ^ word ^ (word << 2) ^ (word << 5) ^ (word << 10);
		result[8] = top & 0x7FFFFFFFFFFFFFFuL;
	}

	public static void ReduceAt(ulong[] values, int offset)
	{
		ulong top = values[offset + 8];
		ulong overflow = top >> 59;
		values[offset] ^= overflow ^ (overflow << 2) ^ (overflow << 5) ^ (overflow << 10);
		values[offset + 8] = top & 0x7FFFFFFFFFFFFFFuL;
	}

	/// <summary>
	/// Splits value through BitInterleaver into two 5-word halves, taken from each word pair and
	/// from word 8, and returns even·RootZ + odd.
	/// </summary>
	public static void SolveQuadratic(ulong[] value, ulong[] result)
	{
		ulong[] odd = ElementPool.cswr();
		ulong[] even = ElementPool.cswr();
		even[0] = BitInterleaver.InterleavePair64(value[0], value[1], out odd[0]);
		even[1] = BitInterleaver.InterleavePair64(value[2], value[3], out odd[1]);
		even[2] = BitInterleaver.InterleavePair64(value[4], value[5], out odd[2]);
		even[3] = BitInterleaver.InterleavePair64(value[6], value[7], out odd[3]);
		even[4] = BitInterleaver.SplitHalves(value[8], out odd[4]);
		Multiply(even, RootZ, result);
		Add(result, odd, result);
	}

	/// <summary>
	/// result becomes value squared and reduced; Invert uses this as its single squaring step.
	/// </summary>
	public static void ReduceCopy(ulong[] value, ulong[] result)
	{
		ulong[] square = ElementPool.csws();
		ImplSquare(value, square);
		Reduce(square, result);
	}

	public static void AddCopy(ulong[] value, ulong[] result)
	{
		ulong[] square = ElementPool.csws();
		ImplSquare(value, square);
		AddWide(result, square, result);
	}

	public static void AssignElement(ulong[] value, ulong[] result)
	{
		ImplSquare(value, result);
	}

	/// <summary>
	/// The first squaring is unconditional, so a count of 1, 0 or a negative number all square
	/// once; count 5 squares five times, giving value^32.
	/// </summary>
	public static void SquareRepeated(ulong[] value, int count, ulong[] result)
	{
		ulong[] square = ElementPool.csws();
		ImplSquare(value, square);
		Reduce(square, result);
		while (--count > 0)
		{
			ImplSquare(result, square);
			Reduce(square, result);
		}
	}

	/// <summary>
	/// Returns the XOR of bits 0, 561 (8·64 + 49) and 569 (8·64 + 57), as 0 or 1.
	/// </summary>
	public static uint Trace(ulong[] value)
	{
		return (uint)(value[0] ^ (value[8] >> 49) ^ (value[8] >> 57)) & 1u;
	}

	/// <summary>
	/// Karatsuba-style carry-less product of 9×9 words. The diagonal products a_i·b_i land at words
	/// 2i, and running XORs spread them over words 1–17. Then 36 cross products (a_i+a_j)(b_i+b_j)
	/// for i &lt; j are added at word i + j; for example, pair (1, 2) goes to word 3.
	/// </summary>
	private static void ImplMultiply(ulong[] a, ulong[] b, ulong[] result)
	{
		ulong[] table = new ulong[16];
		for (int i = 0; i < 9; i++)
		{
			ImplMulw(table, a[i], b[i], result, i << 1);
		}
		ulong even = result[0];
		ulong odd = result[1];
		even ^= result[2];
		result[1] = even ^ odd;
		odd ^= result[3];
		even ^= result[4];
		result[2] = even ^ odd;
		odd ^= result[5];
		even ^= result[6];
		result[3] = even ^ odd;
		odd ^= result[7];
		even ^= result[8];
		result[4] = even ^ odd;
		odd ^= result[9];
		even ^= result[10];
		result[5] = even ^ odd;
		odd ^= result[11];
		even ^= result[12];
		result[6] = even ^ odd;
		odd ^= result[13];
		even ^= result[14];
		result[7] = even ^ odd;
		odd ^= result[15];
		even ^= result[16];
		result[8] = even ^ odd;
		odd ^= result[17];
		ulong mix = even ^ odd;
		result[9] = result[0] ^ mix;
		result[10] = result[1] ^ mix;
		result[11] = result[2] ^ mix;
		result[12] = result[3] ^ mix;
		result[13] = result[4] ^ mix;
		result[14] = result[5] ^ mix;
		result[15] = result[6] ^ mix;
		result[16] = result[7] ^ mix;
		result[17] = result[8] ^ mix;
		ImplMulw(table, a[0] ^ a[1], b[0] ^ b[1], result, 1);
		ImplMulw(table, a[0] ^ a[2], b[0] ^ b[2], result, 2);
		ImplMulw(table, a[0] ^ a[3], b[0] ^ b[3], result, 3);
		ImplMulw(table, a[1] ^ a[2], b[1] ^ b[2], result, 3);
		ImplMulw(table, a[0] ^ a[4], b[0] ^ b[4], result, 4);
		ImplMulw(table, a[1] ^ a[3], b[1] ^ b[3], result, 4);
		ImplMulw(table, a[0] ^ a[5], b[0] ^ b[5], result, 5);
		ImplMulw(table, a[1] ^ a[4], b[1] ^ b[4], result, 5);
		ImplMulw(table, a[2] ^ a[3], b[2] ^ b[3], result, 5);
		ImplMulw(table, a[0] ^ a[6], b[0] ^ b[6], result, 6);
		ImplMulw(table, a[1] ^ a[5], b[1] ^ b[5], result, 6);
		ImplMulw(table, a[2] ^ a[4], b[2] ^ b[4], result, 6);
		ImplMulw(table, a[0] ^ a[7], b[0] ^ b[7], result, 7);
		ImplMulw(table, a[1] ^ a[6], b[1] ^ b[6], result, 7);
		ImplMulw(table, a[2] ^ a[5], b[2] ^ b[5], result, 7);
		ImplMulw(table, a[3] ^ a[4], b[3] ^ b[4], result, 7);
		ImplMulw(table, a[0] ^ a[8], b[0] ^ b[8], result, 8);
		ImplMulw(table, a[1] ^ a[7], b[1] ^ b[7], result, 8);
		ImplMulw(table, a[2] ^ a[6], b[2] ^ b[6], result, 8);
		ImplMulw(table, a[3] ^ a[5], b[3] ^ b[5], result, 8);
		ImplMulw(table, a[1] ^ a[8], b[1] ^ b[8], result, 9);
		ImplMulw(table, a[2] ^ a[7], b[2] ^ b[7], result, 9);
		ImplMulw(table, a[3] ^ a[6], b[3] ^ b[6], result, 9);
		ImplMulw(table, a[4] ^ a[5], b[4] ^ b[5], result, 9);
		ImplMulw(table, a[2] ^ a[8], b[2] ^ b[8], result, 10);
		ImplMulw(table, a[3] ^ a[7], b[3] ^ b[7], result, 10);
		ImplMulw(table, a[4] ^ a[6], b[4] ^ b[6], result, 10);
		ImplMulw(table, a[3] ^ a[8], b[3] ^ b[8], result, 11);
		ImplMulw(table, a[4] ^ a[7], b[4] ^ b[7], result, 11);
		ImplMulw(table, a[5] ^ a[6], b[5] ^ b[6], result, 11);
		ImplMulw(table, a[4] ^ a[8], b[4] ^ b[8], result, 12);
		ImplMulw(table, a[5] ^ a[7], b[5] ^ b[7], result, 12);
		ImplMulw(table, a[5] ^ a[8], b[5] ^ b[8], result, 13);
		ImplMulw(table, a[6] ^ a[7], b[6] ^ b[7], result, 13);
		ImplMulw(table, a[6] ^ a[8], b[6] ^ b[8], result, 14);
		ImplMulw(table, a[7] ^ a[8], b[7] ^ b[8], result, 15);
	}

	/// <summary>
	/// Walks each word a byte at a time from shift 56 down, taking the table entry for the low
	/// nibble and entry 16 + high nibble. Odd words go to word i−1, with ArrayFactory.ahoi run
	/// after all eight bytes. Even words go to word i and skip that call after shift 0.
	/// </summary>
	private static void ImplMultiplyPrecomp(ulong[] a, ulong[] table, ulong[] result)
	{
		uint mask = 15u;
		for (int shift = 56; shift >= 0; shift -= 8)
		{
			for (int i = 1; i < 9; i += 2)
			{
				uint bits = (uint)(a[i] >> shift);
				uint low = bits & mask;
				uint high = (bits >> 4) & mask;
				AddIntoAt(table, 9 * (int)low, table, 9 * ((int)high + 16), result, i - 1);
			}
			ArrayFactory.ahoi(16, result, 0, 8, 0uL);
		}
		for (int shift = 56; shift >= 0; shift -= 8)
		{
			for (int i = 0; i < 9; i += 2)
			{
				uint bits = (uint)(a[i] >> shift);
				uint low = bits & mask;
				uint high = (bits >> 4) & mask;
				AddIntoAt(table, 9 * (int)low, table, 9 * ((int)high + 16), result, i);
			}
			if (shift > 0)
			{
				ArrayFactory.ahoi(18, result, 0, 8, 0uL);
			}
		}
	}

	/// <summary>
	/// Carry-less 64×64 product of x and y, XORed into result[offset] and result[offset+1]. table
	/// receives y times each 4-bit value, and x is consumed one byte per step.
	/// </summary>
	private static void ImplMulw(ulong[] table, ulong x, ulong y, ulong[] result, int offset)
	{
		table[1] = y;
		for (int i = 2; i < 16; i += 2)
		{
			table[i] = table[i >> 1] << 1;
			table[i + 1] = table[i] ^ y;
		}
		uint bits = (uint)x;
		ulong high = 0uL;
		ulong low = table[(int)bits & 0xF] ^ (table[(int)(bits >> 4) & 0xF] << 4);
		for (int shift = 56; shift > 0; shift -= 8)
		{
			bits = (uint)(x >> shift);
			ulong product = table[(int)bits & 0xF] ^ (table[(int)(bits >> 4) & 0xF] << 4);
			low ^= product << shift;
			// C# masks ulong shift counts to six bits, so >> −shift is >> (64 − shift); at shift
			// 56, the top 8 bits of the partial product go into high.
			high ^= product >> -shift;
		}
		// Restores high bits lost when table building and the << 4 push y's top seven bits past
		// bit 63. For each set bit 63−i of y, a byte-masked right shift of x is added.
		for (int i = 0; i < 7; i++)
		{
			x = (x & 0xFEFEFEFEFEFEFEFEuL) >> 1;
			high ^= x & (ulong)((long)((y << i) & 0x8000000000000000L) >> 63);
		}
		result[offset] ^= low;
		result[offset + 1] ^= high;
	}

	private static void ImplSquare(ulong[] value, ulong[] result)
	{
		BitInterleaver.SpreadArray(value, 0, 9, result, 0);
	}
}
