/*
 * Arithmetic on 409-bit binary polynomials modulo x^409 + x^87 + 1. Each element is held in 7
 * ulong words, with 25 bits used in the top word, and unreduced products or squares take 13 words.
 * Multiply splits both operands into 59-bit limbs, accumulates windowed partial products, repacks
 * them into 64-bit words and then calls Reduce. Squaring spreads bits into the 13-word buffer
 * before the same Reduce. Invert and ExpPowerChain are fixed chains of these squarings and
 * products, and addition is plain XOR with no carries between words.
 */
using System;

internal sealed class BinaryField409
{
	public static void AddElements(ulong[] a, ulong[] b, ulong[] e)
	{
		// Field addition is word-wise XOR over the 7 words, so a, b and e may be the same array.
		e[0] = (a[0] ^ b[0]);
		e[1] = (a[1] ^ b[1]);
		e[2] = (a[2] ^ b[2]);
		e[3] = (a[3] ^ b[3]);
		e[4] = (a[4] ^ b[4]);
		e[5] = (a[5] ^ b[5]);
		e[6] = (a[6] ^ b[6]);
	}

	/// <summary>
	/// The same XOR over the 13-word double-width layout, used to add unreduced products and
	/// squares into an accumulator.
	/// </summary>
	public static void XorWords(ulong[] a, ulong[] b, ulong[] e)
	{
		int i = 0;
		do
		{
			e[i] = (a[i] ^ b[i]);
			i++;
		}
		while (i < 13);
	}

	public static void CopyAndAddOne(ulong[] a, ulong[] b)
	{
		// Adding 1 only flips the constant coefficient in bit 0, and the other six words are
		// copied.
		b[0] = (a[0] ^ 1uL);
		b[1] = a[1];
		b[2] = a[2];
		b[3] = a[3];
		b[4] = a[4];
		b[5] = a[5];
		b[6] = a[6];
	}

	private static void AddInPlace(ulong[] a, ulong[] b)
	{
		b[0] ^= a[0];
		b[1] ^= a[1];
		b[2] ^= a[2];
		b[3] ^= a[3];
		b[4] ^= a[4];
		b[5] ^= a[5];
		b[6] ^= a[6];
	}

	public static ulong[] RandomElement(BigNumber2 a)
	{
		return ShiftOps.yps(409, a);
	}

	public static void ExpPowerChain(ulong[] a, ulong[] b)
	{
		// array is the 13-word scratch for unreduced squares.
		ulong[] array = ShiftOps.yps(13);
		FieldElements.boeo(a, b);
		// The loop runs for i = 1, 3, ..., 407, which is 204 passes. Each pass squares b twice and
		// XORs in a, so b becomes b^4 + a. If b starts equal to a, the result is the sum of
		// a^(4^k) for k = 0 to 204.
		for (int i = 1; i < 409; i += 2)
		{
			SquareSpread(b, array);
			Reduce(array, b);
			SquareSpread(b, array);
			Reduce(array, b);
			AddInPlace(a, b);
		}
	}

	public static void Invert(ulong[] a, ulong[] b)
	{
		if (FieldElements.boep(a))
		{
			throw new InvalidOperationException();
		}
		ulong[] array = FieldElements.boeo();
		ulong[] array2 = FieldElements.boeo();
		ulong[] array3 = FieldElements.boeo();
		// The chain raises a to 2^409 - 2, which is the inverse because nonzero elements form a
		// group of order 2^409 - 1. The exponents run a^2, then 6 = 2(2^2-1), 14 = 2(2^3-1),
		// 2(2^6-1), 2(2^12-1) and array3 = 2(2^24-1). They continue as 2^25(2^48-1), 2^25(2^96-1),
		// 2^25(2^192-1) and 2^25(2^384-1). The last product with array3 adds 2^25 - 2, giving
		// 2^409 - 2.
		Square(a, array);
		SquareRepeated(array, 1, array2);
		Multiply(array, array2, array);
		SquareRepeated(array2, 1, array2);
		Multiply(array, array2, array);
		SquareRepeated(array, 3, array2);
		Multiply(array, array2, array);
		SquareRepeated(array, 6, array2);
		Multiply(array, array2, array);
		SquareRepeated(array, 12, array2);
		Multiply(array, array2, array3);
		SquareRepeated(array3, 24, array);
		SquareRepeated(array, 24, array2);
		Multiply(array, array2, array);
		SquareRepeated(array, 48, array2);
		Multiply(array, array2, array);
		SquareRepeated(array, 96, array2);
		Multiply(array, array2, array);
		SquareRepeated(array, 192, array2);
		Multiply(array, array2, array);
		Multiply(array, array3, b);
	}

	public static void Multiply(ulong[] a, ulong[] b, ulong[] e)
	{
		ulong[] array = FieldElements.boep();
		// MultiplyPolynomial XORs into its output up to index 13, so this buffer must start
		// cleared and hold 14 words.
		MultiplyPolynomial(a, b, array);
		Reduce(array, e);
	}

	public static void MultiplyAdd(ulong[] a, ulong[] b, ulong[] e)
	{
		ulong[] array = FieldElements.boep();
		// Unlike Multiply, the product is XORed unreduced into e, so e must be a 13-word
		// accumulator that is reduced later.
		MultiplyPolynomial(a, b, array);
		XorWords(e, array, e);
	}

	public static void Reduce(ulong[] a, ulong[] b)
	{
		ulong num = a[0];
		ulong num2 = a[1];
		ulong num3 = a[2];
		ulong num4 = a[3];
		ulong num5 = a[4];
		ulong num6 = a[5];
		ulong num7 = a[6];
		ulong num8 = a[7];
		// Bit k of word j (j >= 7) is x^(64(j-7)+39+k). Using x^409 = x^87 + 1, that bit moves to
		// word j-7 at shift 39, and its x^87 copy lands in word j-6 at shift 62. Overflow goes to
		// word j-6 via >> 25 and to word j-5 via >> 2.
		ulong num9 = a[12];
		num6 ^= num9 << 39;
		num7 ^= (num9 >> 25 ^ num9 << 62);
		num8 ^= num9 >> 2;
		num9 = a[11];
		num5 ^= num9 << 39;
		num6 ^= (num9 >> 25 ^ num9 << 62);
		num7 ^= num9 >> 2;
		num9 = a[10];
		num4 ^= num9 << 39;
		num5 ^= (num9 >> 25 ^ num9 << 62);
		num6 ^= num9 >> 2;
		num9 = a[9];
		num3 ^= num9 << 39;
		num4 ^= (num9 >> 25 ^ num9 << 62);
		num5 ^= num9 >> 2;
		num9 = a[8];
		num2 ^= num9 << 39;
		num3 ^= (num9 >> 25 ^ num9 << 62);
		num4 ^= num9 >> 2;
		// Words are folded from 12 down to 7 so that bits pushed into word 7 (num8) by higher
		// words are folded as well.
		num9 = num8;
		num ^= num9 << 39;
		num2 ^= (num9 >> 25 ^ num9 << 62);
		num3 ^= num9 >> 2;
		// Bits 409 and up now sit above bit 25 of word 6. Each x^(409+j) becomes x^j + x^(87+j),
		// hence the XOR at bit 0 and at word 1 offset 23, and the mask 2^25 - 1 then clears them.
		ulong num10 = num7 >> 25;
		b[0] = (num ^ num10);
		b[1] = (num2 ^ num10 << 23);
		b[2] = num3;
		b[3] = num4;
		b[4] = num5;
		b[5] = num6;
		b[6] = (num7 & 33554431uL);
	}

	public static void ShiftReduce(ulong[] a, int b)
	{
		// Applies only Reduce's last fold to the seven words starting at index b, folding bits
		// above 409 in word b+6.
		ulong num = a[b + 6];
		ulong num2 = num >> 25;
		a[b] ^= num2;
		a[b + 1] ^= num2 << 23;
		a[b + 6] = (num & 33554431uL);
	}

	public static void Deinterleave(ulong[] a, ulong[] b)
	{
		ulong num = WordConverter.aiea(a[0]);
		ulong num2 = WordConverter.aiea(a[1]);
		// The low 32 bits of each converted pair form num3, num7, num11 and num14, and the high 32
		// bits form num4, num8, num12 and num15.
		ulong num3 = num & 4294967295uL | num2 << 32;
		ulong num4 = num >> 32 | (num2 & 18446744069414584320uL);
		ulong num5 = WordConverter.aiea(a[2]);
		ulong num6 = WordConverter.aiea(a[3]);
		ulong num7 = num5 & 4294967295uL | num6 << 32;
		ulong num8 = num5 >> 32 | (num6 & 18446744069414584320uL);
		ulong num9 = WordConverter.aiea(a[4]);
		ulong num10 = WordConverter.aiea(a[5]);
		ulong num11 = num9 & 4294967295uL | num10 << 32;
		ulong num12 = num9 >> 32 | (num10 & 18446744069414584320uL);
		ulong num13 = WordConverter.aiea(a[6]);
		ulong num14 = num13 & 4294967295uL;
		ulong num15 = num13 >> 32;
		// The high-half polynomial is added at x^44 and at x^205 (word 3, offset 13). Because
		// (x^205 + x^44)^2 = x^410 + x^88 = x under this modulus, that half is multiplied by the
		// element whose square is x.
		b[0] = (num3 ^ num4 << 44);
		b[1] = (num7 ^ num8 << 44 ^ num4 >> 20);
		b[2] = (num11 ^ num12 << 44 ^ num8 >> 20);
		b[3] = (num14 ^ num15 << 44 ^ num12 >> 20 ^ num4 << 13);
		b[4] = (num15 >> 20 ^ num8 << 13 ^ num4 >> 51);
		b[5] = (num12 << 13 ^ num8 >> 51);
		b[6] = (num15 << 13 ^ num12 >> 51);
	}

	public static void Square(ulong[] a, ulong[] b)
	{
		ulong[] array = ShiftOps.yps(13);
		SquareSpread(a, array);
		Reduce(array, b);
	}

	public static void SquareAdd(ulong[] a, ulong[] b)
	{
		ulong[] array = ShiftOps.yps(13);
		SquareSpread(a, array);
		XorWords(b, array, b);
	}

	public static void SquareRepeated(ulong[] a, int b, ulong[] e)
	{
		ulong[] array = ShiftOps.yps(13);
		SquareSpread(a, array);
		Reduce(array, e);
		// The first squaring is unconditional, so b counts the total squarings and any b <= 1
		// gives one. With b = 3 the code squares once, loops at b = 2 and 1, and stops at 0. a is
		// read fully into array before e is written, so a and e may alias, as in Invert.
		while ((b = b - 1) > 0)
		{
			SquareSpread(e, array);
			Reduce(array, e);
		}
	}

	public static uint LowBit(ulong[] a)
	{
		return (uint)a[0] & 1u;
	}

	protected static void MultiplyByX(ulong[] a)
	{
		ulong num = a[0];
		ulong num3 = a[1];
		ulong num4 = a[2];
		ulong num5 = a[3];
		ulong num6 = a[4];
		ulong num7 = a[5];
		ulong num8 = a[6];
		ulong num9 = a[7];
		ulong num10 = a[8];
		ulong num11 = a[9];
		ulong num12 = a[10];
		ulong num13 = a[11];
		ulong num14 = a[12];
		ulong num15 = a[13];
		// Repacks 14 limbs of 59 bits into 64-bit words, where limb i starts at bit 59i. Limb 13
		// starts at bit 767 = 11*64 + 63, hence its split between words 11 and 12, and word 13 is
		// cleared.
		a[0] = (num ^ num3 << 59);
		a[1] = (num3 >> 5 ^ num4 << 54);
		a[2] = (num4 >> 10 ^ num5 << 49);
		a[3] = (num5 >> 15 ^ num6 << 44);
		a[4] = (num6 >> 20 ^ num7 << 39);
		a[5] = (num7 >> 25 ^ num8 << 34);
		a[6] = (num8 >> 30 ^ num9 << 29);
		a[7] = (num9 >> 35 ^ num10 << 24);
		a[8] = (num10 >> 40 ^ num11 << 19);
		a[9] = (num11 >> 45 ^ num12 << 14);
		a[10] = (num12 >> 50 ^ num13 << 9);
		a[11] = (num13 >> 55 ^ num14 << 4 ^ num15 << 63);
		a[12] = (num14 >> 60 ^ num15 >> 1);
		a[13] = 0uL;
	}

	protected static void PackBits(ulong[] a, ulong[] b)
	{
		ulong num = a[0];
		ulong num2 = a[1];
		ulong num3 = a[2];
		ulong num4 = a[3];
		ulong num5 = a[4];
		ulong num6 = a[5];
		ulong num7 = a[6];
		// Splits the 409 bits into 59-bit limbs using the mask 2^59 - 1. Six limbs take 354 bits
		// and b[6] gets the remaining 55, so it needs no mask.
		b[0] = (num & 576460752303423487uL);
		b[1] = ((num >> 59 ^ num2 << 5) & 576460752303423487uL);
		b[2] = ((num2 >> 54 ^ num3 << 10) & 576460752303423487uL);
		b[3] = ((num3 >> 49 ^ num4 << 15) & 576460752303423487uL);
		b[4] = ((num4 >> 44 ^ num5 << 20) & 576460752303423487uL);
		b[5] = ((num5 >> 39 ^ num6 << 25) & 576460752303423487uL);
		b[6] = num6 >> 34 ^ num7 << 30;
	}

	protected static void MultiplyPolynomial(ulong[] a, ulong[] b, ulong[] e)
	{
		ulong[] array2 = new ulong[7];
		ulong[] array4 = new ulong[7];
		PackBits(a, array2);
		PackBits(b, array4);
		// Each limb of b is multiplied against every limb of a and added in at limb offset i, so
		// results reach index 13.
		for (int i = 0; i < 7; i++)
		{
			MultiplyWindow(array2, array4[i], e, i);
		}
		MultiplyByX(e);
	}

	protected static void MultiplyWindow(ulong[] a, ulong b, ulong[] e, int g)
	{
		// The table holds carry-less multiples of b by each 3-bit polynomial 0..7. Since b has at
		// most 59 bits, an entry shifted left by 3 still fits in 64 bits.
		ulong[] array = new ulong[8];
		array[1] = b;
		array[2] = array[1] << 1;
		array[3] = (array[2] ^ b);
		array[4] = array[2] << 1;
		array[5] = (array[4] ^ b);
		array[6] = array[3] << 1;
		array[7] = (array[6] ^ b);
		for (int i = 0; i < 7; i++)
		{
			ulong word = a[i];
			uint num = (uint)word;
			ulong num2 = 0uL;
			// Each step handles 6 bits of word as two 3-bit lookups. Bits 0..5 seed the sum, and
			// offsets 54 down to 6 cover the rest, ten steps for 60 bits.
			ulong num3 = array[(int)num & 7] ^ array[(int)(num >> 3) & 7] << 3;
			int num4 = 54;
			do
			{
				num = (uint)(word >> num4);
				ulong num6 = array[(int)num & 7] ^ array[(int)(num >> 3) & 7] << 3;
				num3 ^= num6 << num4;
				// C# takes a ulong shift count mod 64, so >> -num4 acts as >> (64 - num4), for
				// example >> 10 at num4 = 54. This catches the bits that num6 << num4 pushed past
				// bit 63.
				num2 ^= num6 >> -num4;
				num4 -= 6;
			}
			while (num4 > 0);
			// The partial product is split at bit 59 so the result stays in the limb layout of
			// PackBits.
			e[g + i] ^= (num3 & 576460752303423487uL);
			e[g + i + 1] ^= (num3 >> 59 ^ num2 << 5);
		}
	}

	protected static void SquareSpread(ulong[] a, ulong[] b)
	{
		// Each of the first six words fills two output words. Word 6 has only 25 bits, so its low
		// 32 bits fit in b[12] alone.
		WordConverter.aidz(a[0], b, 0);
		WordConverter.aidz(a[1], b, 2);
		WordConverter.aidz(a[2], b, 4);
		WordConverter.aidz(a[3], b, 6);
		WordConverter.aidz(a[4], b, 8);
		WordConverter.aidz(a[5], b, 10);
		b[12] = WordConverter.aieb((uint)a[6]);
	}
}
