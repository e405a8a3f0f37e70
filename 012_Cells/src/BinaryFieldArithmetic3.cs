/*
 * Arithmetic in the binary field GF(2^239) modulo x^239 + x^158 + 1, with an element held as four
 * 64-bit words, low word first, using 47 bits of the top word. Products are first built
 * carry-lessly in eight words, by Karatsuba on 60-bit limbs for multiplication or by bit spreading
 * for squares, and ReduceProduct then folds them back to four words. MultiplyMod, SquareModP and
 * SquareNTimes reduce from a fresh buffer, which is what lets Invert pass one array as both input
 * and output.
 */
using System;

internal sealed class BinaryFieldArithmetic3
{
	public static void XorBlock4(ulong[] left, ulong[] right, ulong[] result)
	{
		checked
		{
			result[0] = left[0] ^ right[0];
			result[1] = left[1] ^ right[1];
			result[2] = left[2] ^ right[2];
			result[3] = left[3] ^ right[3];
		}
	}

	public static void XorBlock8(ulong[] left, ulong[] right, ulong[] result)
	{
		checked
		{
			result[0] = left[0] ^ right[0];
			result[1] = left[1] ^ right[1];
			result[2] = left[2] ^ right[2];
			result[3] = left[3] ^ right[3];
			result[4] = left[4] ^ right[4];
			result[5] = left[5] ^ right[5];
			result[6] = left[6] ^ right[6];
			result[7] = left[7] ^ right[7];
		}
	}

	public static void XorOneAndCopy(ulong[] input, ulong[] output)
	{
		checked
		{
			output[0] = input[0] ^ 1uL;
			output[1] = input[1];
			output[2] = input[2];
			output[3] = input[3];
		}
	}

	private static void XorInto(ulong[] source, ulong[] target)
	{
		target[0] ^= source[0];
		target[1] ^= source[1];
		target[2] ^= source[2];
		target[3] ^= source[3];
	}

	public static ulong[] ToWords(BigNumber2 value)
	{
		return ShiftOps.FromBigInteger(239, value);
	}

	/// <summary>
	/// Sets output to input, then 119 times (i = 1, 3, ..., 237) squares output twice and adds
	/// input, so output ends as the sum of input^(4^k) for k = 0..119. Output must be a different
	/// array from input, because input is read again after output is written.
	/// </summary>
	public static void SquareRepeatedly(ulong[] input, ulong[] output)
	{
		ulong[] wide = ArrayHelper2.CreateWide();
		ArrayHelper2.Copy(input, output);
		for (int i = 1; i < 239; i += 2)
		{
			SpreadBits(output, wide);
			ReduceProduct(wide, output);
			SpreadBits(output, wide);
			ReduceProduct(wide, output);
			XorInto(input, output);
		}
	}

	/// <summary>
	/// Returns input^(2^239 - 2), the inverse, by an addition chain on a_k = input^(2^k - 1), using
	/// a_(j+k) = a_j^(2^k) * a_k and a_(k+1) = a_k^2 * input: a2, a3, a6, a7, a14, a28, a29, a58,
	/// a59, a118, a119, a238, then a238 squared. Zero has no inverse and throws.
	/// </summary>
	public static void Invert(ulong[] input, ulong[] output)
	{
		if (ArrayHelper2.IsZero(input))
		{
			throw new InvalidOperationException();
		}
		ulong[] first = ArrayHelper2.Create();
		ulong[] second = ArrayHelper2.Create();
		SquareModP(input, first);
		MultiplyMod(first, input, first);
		SquareModP(first, first);
		MultiplyMod(first, input, first);
		SquareNTimes(first, 3, second);
		MultiplyMod(second, first, second);
		SquareModP(second, second);
		MultiplyMod(second, input, second);
		SquareNTimes(second, 7, first);
		MultiplyMod(first, second, first);
		SquareNTimes(first, 14, second);
		MultiplyMod(second, first, second);
		SquareModP(second, second);
		MultiplyMod(second, input, second);
		SquareNTimes(second, 29, first);
		MultiplyMod(first, second, first);
		SquareModP(first, first);
		MultiplyMod(first, input, first);
		SquareNTimes(first, 59, second);
		MultiplyMod(second, first, second);
		SquareModP(second, second);
		MultiplyMod(second, input, second);
		SquareNTimes(second, 119, first);
		MultiplyMod(first, second, first);
		SquareModP(first, output);
	}

	public static void MultiplyMod(ulong[] left, ulong[] right, ulong[] result)
	{
		ulong[] product = ArrayHelper2.CreateWide();
		MultiplyPolynomials(left, right, product);
		ReduceProduct(product, result);
	}

	public static void MultiplyXorInto(ulong[] left, ulong[] right, ulong[] result)
	{
		ulong[] product = ArrayHelper2.CreateWide();
		MultiplyPolynomials(left, right, product);
		XorBlock8(result, product, result);
	}

	/// <summary>
	/// Folds eight words to four using x^239 = x^158 + 1: a bit at 448 + k becomes x^(209+k) +
	/// x^(367+k), and 209 = 3*64 + 17 and 367 = 5*64 + 47 give the shifts into words 3..6. Words 6,
	/// 5 and 4 are then handled one word lower each, top first, so bits folded into them are folded
	/// again.
	/// </summary>
	public static void ReduceProduct(ulong[] input, ulong[] output)
	{
		ulong x0 = input[0];
		ulong x1 = input[1];
		ulong x2 = input[2];
		ulong x3 = input[3];
		ulong x4 = input[4];
		ulong x5 = input[5];
		ulong x6 = input[6];
		ulong x7 = input[7];
		x3 ^= x7 << 17;
		x4 ^= x7 >> 47;
		x5 ^= x7 << 47;
		x6 ^= x7 >> 17;
		x2 ^= x6 << 17;
		x3 ^= x6 >> 47;
		x4 ^= x6 << 47;
		x5 ^= x6 >> 17;
		x1 ^= x5 << 17;
		x2 ^= x5 >> 47;
		x3 ^= x5 << 47;
		x4 ^= x5 >> 17;
		x0 ^= x4 << 17;
		x1 ^= x4 >> 47;
		x2 ^= x4 << 47;
		x3 ^= x4 >> 17;
		// Bits 239..255 are left above bit 47 of word 3; bit 239 + j moves to j and to 158 + j
		// (158 = 2*64 + 30), and with at most 17 carry bits, carry << 30 stays inside word 2.
		ulong carry = x3 >> 47;
		output[0] = x0 ^ carry;
		output[1] = x1;
		output[2] = x2 ^ (carry << 30);
		output[3] = x3 & 0x7FFFFFFFFFFFuL;
	}

	public static void ReduceTopBits(ulong[] words, int offset)
	{
		ulong top = words[offset + 3];
		ulong carry = top >> 47;
		words[offset] ^= carry;
		words[offset + 2] ^= carry << 30;
		words[offset + 3] = top & 0x7FFFFFFFFFFFuL;
	}

	/// <summary>
	/// Computes the square root. With E and O the even- and odd-indexed coefficients halved in
	/// index (the low and high Unshuffle halves, as combined here), sqrt(a) = E + sqrt(x)*O, where
	/// sqrt(x) = (1 + x^79)(x^39 + x^120); squaring x^39 + x^118 + x^120 + x^199 and reducing
	/// leaves exactly x.
	/// </summary>
	public static void SquareDirect(ulong[] input, ulong[] output)
	{
		ulong u0 = WordConverter.Unshuffle(input[0]);
		ulong u1 = WordConverter.Unshuffle(input[1]);
		ulong even0 = (u0 & 0xFFFFFFFFuL) | (u1 << 32);
		ulong odd0 = (u0 >> 32) | (u1 & 0xFFFFFFFF00000000uL);
		ulong u2 = WordConverter.Unshuffle(input[2]);
		ulong u3 = WordConverter.Unshuffle(input[3]);
		ulong even1 = (u2 & 0xFFFFFFFFuL) | (u3 << 32);
		ulong odd1 = (u2 >> 32) | (u3 & 0xFFFFFFFF00000000uL);
		ulong top = odd1 >> 49;
		ulong middle = (odd0 >> 49) | (odd1 << 15);
		odd1 ^= odd0 << 15;
		ulong[] product = ArrayHelper2.CreateWide();
		// Shift 39 is word 0 bit 39 and shift 120 is word 1 bit 56. Both bit offsets are nonzero,
		// which the >> -bit terms need, since C# masks the count so that it acts as >> (64 - bit).
		int[] shifts = new int[2] { 39, 120 };
		for (int i = 0; i < shifts.Length; i++)
		{
			int word = shifts[i] >> 6;
			int bit = shifts[i] & 0x3F;
			product[word] ^= odd0 << bit;
			product[word + 1] ^= (odd1 << bit) | (odd0 >> -bit);
			product[word + 2] ^= (middle << bit) | (odd1 >> -bit);
			product[word + 3] ^= (top << bit) | (middle >> -bit);
			product[word + 4] ^= top >> -bit;
		}
		ReduceProduct(product, output);
		output[0] ^= even0;
		output[1] ^= even1;
	}

	public static void SquareModP(ulong[] input, ulong[] output)
	{
		ulong[] wide = ArrayHelper2.CreateWide();
		SpreadBits(input, wide);
		ReduceProduct(wide, output);
	}

	public static void SquareAccumulate(ulong[] input, ulong[] output)
	{
		ulong[] wide = ArrayHelper2.CreateWide();
		SpreadBits(input, wide);
		XorBlock8(output, wide, output);
	}

	/// <summary>
	/// The first squaring runs before the count test, so a count of 0 still squares once; with
	/// count = 3 it squares, drops to 2, squares, drops to 1, squares, drops to 0 and stops.
	/// </summary>
	public static void SquareNTimes(ulong[] input, int count, ulong[] output)
	{
		ulong[] wide = ArrayHelper2.CreateWide();
		SpreadBits(input, wide);
		ReduceProduct(wide, output);
		while (true)
		{
			count--;
			if (count <= 0)
			{
				break;
			}
			SpreadBits(output, wide);
			ReduceProduct(wide, output);
		}
	}

	/// <summary>
	/// XOR of bits 0, 81 (64 + 17) and 162 (128 + 34), returned as 0 or 1.
	/// </summary>
	public static uint ExtractLowBit(ulong[] words)
	{
		return (uint)(words[0] ^ (words[1] >> 17) ^ (words[2] >> 34)) & 1u;
	}

	protected static void PackBits(ulong[] words)
	{
		ulong w0 = words[0];
		ulong w1 = words[1];
		ulong w2 = words[2];
		ulong w3 = words[3];
		ulong w4 = words[4];
		ulong w5 = words[5];
		ulong w6 = words[6];
		ulong w7 = words[7];
		words[0] = w0 ^ (w1 << 60);
		words[1] = (w1 >> 4) ^ (w2 << 56);
		words[2] = (w2 >> 8) ^ (w3 << 52);
		words[3] = (w3 >> 12) ^ (w4 << 48);
		words[4] = (w4 >> 16) ^ (w5 << 44);
		words[5] = (w5 >> 20) ^ (w6 << 40);
		words[6] = (w6 >> 24) ^ (w7 << 36);
		words[7] = w7 >> 28;
	}

	/// <summary>
	/// The top limb, from bit 180, needs no mask only while word 3 holds at most 47 bits, as
	/// reduced values do.
	/// </summary>
	protected static void UnpackBits(ulong[] input, ulong[] output)
	{
		ulong w0 = input[0];
		ulong w1 = input[1];
		ulong w2 = input[2];
		ulong w3 = input[3];
		output[0] = w0 & 0xFFFFFFFFFFFFFFFuL;
		output[1] = ((w0 >> 60) ^ (w1 << 4)) & 0xFFFFFFFFFFFFFFFuL;
		output[2] = ((w1 >> 56) ^ (w2 << 8)) & 0xFFFFFFFFFFFFFFFuL;
		output[3] = (w2 >> 52) ^ (w3 << 12);
	}

	/// <summary>
	/// Two-level Karatsuba over four 60-bit limbs, using nine MultiplyWindow calls instead of
	/// sixteen; each call XORs into result, so result must start zeroed.
	/// </summary>
	protected static void MultiplyPolynomials(ulong[] left, ulong[] right, ulong[] result)
	{
		ulong[] leftParts = new ulong[4];
		ulong[] rightParts = new ulong[4];
		UnpackBits(left, leftParts);
		UnpackBits(right, rightParts);
		MultiplyWindow(leftParts[0], rightParts[0], result, 0);
		MultiplyWindow(leftParts[1], rightParts[1], result, 1);
		MultiplyWindow(leftParts[2], rightParts[2], result, 2);
		MultiplyWindow(leftParts[3], rightParts[3], result, 3);
		for (int i = 5; i > 0; i--)
		{
			result[i] ^= result[i - 1];
		}
		MultiplyWindow(leftParts[0] ^ leftParts[1], rightParts[0] ^ rightParts[1], result, 1);
		MultiplyWindow(leftParts[2] ^ leftParts[3], rightParts[2] ^ rightParts[3], result, 3);
		for (int j = 7; j > 1; j--)
		{
			result[j] ^= result[j - 2];
		}
		ulong leftEven = leftParts[0] ^ leftParts[2];
		ulong leftOdd = leftParts[1] ^ leftParts[3];
		ulong rightEven = rightParts[0] ^ rightParts[2];
		ulong rightOdd = rightParts[1] ^ rightParts[3];
		MultiplyWindow(leftEven ^ leftOdd, rightEven ^ rightOdd, result, 3);
		ulong[] middle = new ulong[3];
		MultiplyWindow(leftEven, rightEven, middle, 0);
		MultiplyWindow(leftOdd, rightOdd, middle, 1);
		ulong m0 = middle[0];
		ulong m1 = middle[1];
		ulong m2 = middle[2];
		result[2] ^= m0;
		result[3] ^= m0 ^ m1;
		result[4] ^= m2 ^ m1;
		result[5] ^= m2;
		PackBits(result);
	}

	/// <summary>
	/// Carry-less product of two values of at most 60 bits. table[k] is y times the 3-bit
	/// polynomial k, and x is read six bits per step, bits 0..5 first, then shifts 54 down to 6;
	/// the 120-bit sum is split at bit 60 into two limbs.
	/// </summary>
	protected static void MultiplyWindow(ulong x, ulong y, ulong[] result, int offset)
	{
		ulong[] table = new ulong[8];
		table[1] = y;
		table[2] = table[1] << 1;
		table[3] = table[2] ^ y;
		table[4] = table[2] << 1;
		table[5] = table[4] ^ y;
		table[6] = table[3] << 1;
		table[7] = table[6] ^ y;
		uint bits = (uint)x;
		ulong high = 0uL;
		ulong low = table[bits & 7] ^ (table[bits >> 3 & 7] << 3);
		int shift = 54;
		do
		{
			bits = (uint)(x >> shift);
			ulong part = table[bits & 7] ^ (table[bits >> 3 & 7] << 3);
			low ^= part << shift;
			high ^= part >> -shift;
			shift -= 6;
		}
		while (shift > 0);
		// A table entry with index bit 2 contains y << 2, so y bit 59 shifted by 5 reaches bit 64
		// and drops out of the 64-bit part. For each group at 6k that lost bit belongs at high bit
		// 6k, so x bits 6k + 5 are added back, shifted down 5, when y bit 59 is set.
		high ^= (x & 0x0820820820820820uL & (ulong)((long)(y << 4) >> 63)) >> 5;
		result[offset] ^= low & 0xFFFFFFFFFFFFFFFuL;
		result[offset + 1] ^= (low >> 60) ^ (high << 4);
	}

	protected static void SpreadBits(ulong[] input, ulong[] output)
	{
		WordConverter.Expand(input[0], output, 0);
		WordConverter.Expand(input[1], output, 2);
		WordConverter.Expand(input[2], output, 4);
		WordConverter.Expand(input[3], output, 6);
	}
}
