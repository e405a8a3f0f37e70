/*
 * Implements arithmetic on 193-bit binary-field elements held in four 64-bit words, reducing with
 * x^193 = x^15 + 1. Multiplication splits operands into 49-bit digits and multiplies digit pairs
 * with a 3-bit window table inside two-level Karatsuba. It then repacks the result into 64-bit
 * words and folds it back to 193 bits. Squaring spreads bits before the same fold, and inversion
 * and repeated squaring chain these steps. Unreduced seven-word values can be XOR-accumulated
 * before one fold.
 */
using System;

using Aspose.Cells.GridDesktop;

sealed class BinaryFieldMath3
{
	public static void XorField(ulong[] x, ulong[] y, ulong[] z)
	{
		z[0] = x[0] ^ y[0];
		z[1] = x[1] ^ y[1];
		z[2] = x[2] ^ y[2];
		z[3] = x[3] ^ y[3];
	}

	public static void XorWideField(ulong[] xx, ulong[] yy, ulong[] zz)
	{
		zz[0] = xx[0] ^ yy[0];
		zz[1] = xx[1] ^ yy[1];
		zz[2] = xx[2] ^ yy[2];
		zz[3] = xx[3] ^ yy[3];
		zz[4] = xx[4] ^ yy[4];
		zz[5] = xx[5] ^ yy[5];
		zz[6] = xx[6] ^ yy[6];
	}

	/// <summary>
	/// Computes z = x + 1 by flipping bit 0; it does not set z to one.
	/// </summary>
	public static void SetToOne(ulong[] x, ulong[] z)
	{
		z[0] = x[0] ^ 1UL;
		z[1] = x[1];
		z[2] = x[2];
		z[3] = x[3];
	}

	private static void XorInto(ulong[] x, ulong[] z)
	{
		z[0] ^= x[0];
		z[1] ^= x[1];
		z[2] ^= x[2];
		z[3] ^= x[3];
	}

	public static ulong[] RandomElement(BigNumber2 x)
	{
		return ShiftOps.yps(193, x);
	}

	/// <summary>
	/// Each of the 96 passes (pow = 1, 3, ..., 191) squares z twice and adds x, so z becomes z^4 +
	/// x.
	/// </summary>
	public static void SquareRepeated(ulong[] x, ulong[] z)
	{
		ulong[] wide = ArrayHelper2.alpu();
		ArrayHelper2.alpr(x, z);
		for (int pow = 1; pow < 193; pow += 2)
		{
			SpreadSquare(z, wide);
			SquareReduce(wide, z);
			SpreadSquare(z, wide);
			SquareReduce(wide, z);
			XorInto(x, z);
		}
	}

	public static void InvertElement(ulong[] x, ulong[] z)
	{
		if (ArrayHelper2.alps(x))
		{
			throw new InvalidOperationException();
		}
		ulong[] t0 = ArrayHelper2.alpt();
		ulong[] t1 = ArrayHelper2.alpt();

		// Raises x to 2^193 - 2, its inverse when x is nonzero. t0 goes x^2, x^6, x^14, and each
		// step t0 * t0^(2^k) for k = 3, 6, ..., 96 turns exponent 2(2^k - 1) into 2(2^(2k) - 1).
		SquareElement(x, t0);
		SquarePower(t0, 1, t1);
		MultiplyElements(t0, t1, t0);
		SquarePower(t1, 1, t1);
		MultiplyElements(t0, t1, t0);
		SquarePower(t0, 3, t1);
		MultiplyElements(t0, t1, t0);
		SquarePower(t0, 6, t1);
		MultiplyElements(t0, t1, t0);
		SquarePower(t0, 12, t1);
		MultiplyElements(t0, t1, t0);
		SquarePower(t0, 24, t1);
		MultiplyElements(t0, t1, t0);
		SquarePower(t0, 48, t1);
		MultiplyElements(t0, t1, t0);
		SquarePower(t0, 96, t1);
		MultiplyElements(t0, t1, z);
	}

	public static void MultiplyElements(ulong[] x, ulong[] y, ulong[] z)
	{
		ulong[] wide = ArrayHelper2.alpu();
		MultiplyCore(x, y, wide);
		SquareReduce(wide, z);
	}

	public static void MultiplyAccumulate(ulong[] x, ulong[] y, ulong[] zz)
	{
		ulong[] wide = ArrayHelper2.alpu();
		MultiplyCore(x, y, wide);
		XorWideField(zz, wide, zz);
	}

	/// <summary>
	/// Folds words 6, 5 and 4 in that order, because folding word 6 changes word 4. Bit 193 + j
	/// moves to bits j and j + 15, so word 6 bit b lands at bits 191 + b and 206 + b. Bits 193..255
	/// of word 3 are folded last.
	/// </summary>
	public static void SquareReduce(ulong[] xx, ulong[] z)
	{
		ulong a0 = xx[0], a1 = xx[1], a2 = xx[2], a3 = xx[3], a4 = xx[4], a5 = xx[5], a6 = xx[6];

		a2 ^= a6 << 63;
		a3 ^= (a6 >> 1) ^ (a6 << 14);
		a4 ^= a6 >> 50;

		a1 ^= a5 << 63;
		a2 ^= (a5 >> 1) ^ (a5 << 14);
		a3 ^= a5 >> 50;

		a0 ^= a4 << 63;
		a1 ^= (a4 >> 1) ^ (a4 << 14);
		a2 ^= a4 >> 50;

		ulong cc = a3 >> 1;
		z[0] = a0 ^ cc ^ (cc << 15);
		z[1] = a1 ^ (cc >> 49);
		z[2] = a2;
		z[3] = a3 & 1UL;
	}

	public static void ShiftReduceStep(ulong[] z, int zOff)
	{
		ulong cc = z[zOff + 3];
		ulong c1 = cc >> 1;
		z[zOff] ^= c1 ^ (c1 << 15);
		z[zOff + 1] ^= (c1 >> 49);
		z[zOff + 3] = cc & 1UL;
	}

	/// <summary>
	/// Takes the square root: the halves named odd are multiplied by z^8 + z^97 (a shift of 8, and
	/// a shift of 33 in the next word), since (z^97 + z^8)^2 = z^194 + z^16 = z.
	/// </summary>
	public static void UnpackElement(ulong[] x, ulong[] z)
	{
		ulong l0 = WordConverter.aiea(x[0]), h0 = WordConverter.aiea(x[1]);

		ulong even0 = (l0 & 0xffffffffUL) | (h0 << 32);
		ulong odd0 = (l0 >> 32) | (h0 & 0xffffffff00000000UL);

		ulong l1 = WordConverter.aiea(x[2]);
		ulong even1 = (l1 & 0xffffffffUL) ^ (x[3] << 32);
		ulong odd1 = l1 >> 32;

		z[0] = even0 ^ (odd0 << 8);
		z[1] = even1 ^ (odd1 << 8) ^ (odd0 >> 56) ^ (odd0 << 33);
		z[2] = (odd1 >> 56) ^ (odd1 << 33) ^ (odd0 >> 31);
		z[3] = odd1 >> 31;
	}

	public static void SquareElement(ulong[] x, ulong[] z)
	{
		ulong[] wide = ArrayHelper2.alpu();
		SpreadSquare(x, wide);
		SquareReduce(wide, z);
	}

	/// <summary>
	/// Adds the unreduced square of x into zz; nothing is multiplied.
	/// </summary>
	public static void SquareAndMultiply(ulong[] x, ulong[] zz)
	{
		ulong[] wide = ArrayHelper2.alpu();
		SpreadSquare(x, wide);
		XorWideField(zz, wide, zz);
	}

	/// <summary>
	/// Gives z = x^(2^pow); a pow of zero or less still squares once.
	/// </summary>
	public static void SquarePower(ulong[] x, int pow, ulong[] z)
	{
		ulong[] t = ArrayHelper2.alpu();
		SpreadSquare(x, t);
		SquareReduce(t, z);
		while (--pow > 0)
		{
			SpreadSquare(z, t);
			SquareReduce(t, z);
		}
	}

	public static uint LowBit(ulong[] x)
	{
		return (uint)x[0] & 1;
	}

	/// <summary>
	/// Repacks eight 49-bit-radix slots into 64-bit words, with slot i starting at bit 49i. For
	/// example, slot 5 (bit 245) splits across word 3 at bit 53 and word 4.
	/// </summary>
	protected static void ReduceWide(ulong[] zz)
	{
		ulong a0 = zz[0], a1 = zz[1], a2 = zz[2], a3 = zz[3], a4 = zz[4], a5 = zz[5], a6 = zz[6], a7 = zz[7];
		zz[0] = a0 ^ (a1 << 49);
		zz[1] = (a1 >> 15) ^ (a2 << 34);
		zz[2] = (a2 >> 30) ^ (a3 << 19);
		zz[3] = (a3 >> 45) ^ (a4 << 4) ^ (a5 << 53);
		zz[4] = (a4 >> 60) ^ (a6 << 38) ^ (a5 >> 11);
		zz[5] = (a6 >> 26) ^ (a7 << 23);
		zz[6] = a7 >> 41;
		zz[7] = 0UL;
	}

	protected static void SplitElement(ulong[] x, ulong[] z)
	{
		ulong x0 = x[0], x1 = x[1], x2 = x[2], x3 = x[3];
		const ulong m49 = (1UL << 49) - 1;
		z[0] = x0 & m49;
		z[1] = ((x0 >> 49) ^ (x1 << 15)) & m49;
		z[2] = ((x1 >> 34) ^ (x2 << 30)) & m49;
		z[3] = (x2 >> 19) ^ (x3 << 45);
	}

	/// <summary>
	/// Nine MultiplyDigit calls replace sixteen. Results are XORed into zz, so zz needs eight words
	/// and its prior contents become part of the result.
	/// </summary>
	protected static void MultiplyCore(ulong[] x, ulong[] y, ulong[] zz)
	{
		ulong[] A = new ulong[4], B = new ulong[4];

		SplitElement(x, A);
		SplitElement(y, B);

		MultiplyDigit(A[0], B[0], zz, 0);
		MultiplyDigit(A[1], B[1], zz, 1);
		MultiplyDigit(A[2], B[2], zz, 2);
		MultiplyDigit(A[3], B[3], zz, 3);
		for (int i = 5; i > 0; --i)
		{
			zz[i] ^= zz[i - 1];
		}

		MultiplyDigit(A[0] ^ A[1], B[0] ^ B[1], zz, 1);
		MultiplyDigit(A[2] ^ A[3], B[2] ^ B[3], zz, 3);
		for (int j = 7; j > 1; --j)
		{
			zz[j] ^= zz[j - 2];
		}

		ulong a0 = A[0] ^ A[2], a1 = A[1] ^ A[3], b0 = B[0] ^ B[2], b1 = B[1] ^ B[3];
		MultiplyDigit(a0 ^ a1, b0 ^ b1, zz, 3);

		ulong[] TUV = new ulong[3];
		MultiplyDigit(a0, b0, TUV, 0);
		MultiplyDigit(a1, b1, TUV, 1);
		ulong T = TUV[0], U = TUV[1], V = TUV[2];
		zz[2] ^= T;
		zz[3] ^= T ^ U;
		zz[4] ^= V ^ U;
		zz[5] ^= V;

		ReduceWide(zz);
	}

	/// <summary>
	/// Carry-less product of two digits of up to 49 bits. U holds y times each polynomial of degree
	/// below 3, and x is consumed in bits 0-5 first, then in 15-bit chunks at k = 36, 21 and 6.
	/// </summary>
	protected static void MultiplyDigit(ulong x, ulong y, ulong[] z, int zOff)
	{
		ulong[] U = new ulong[8];

		U[1] = y;
		U[2] = U[1] << 1;
		U[3] = U[2] ^ y;
		U[4] = U[2] << 1;
		U[5] = U[4] ^ y;
		U[6] = U[3] << 1;
		U[7] = U[6] ^ y;

		uint a00 = (uint)x, a0 = a00 & 7, a1 = (a00 >> 3) & 7;

		ulong u = U[a0] ^ (U[a1] << 3);
		ulong cc = 0UL;

		int k = 36;
		do
		{
			a00 = (uint)(x >> k);

			a0 = a00 & 7;
			a1 = (a00 >> 3) & 7;
			ulong a2 = (a00 >> 6) & 7;
			ulong a3 = (a00 >> 9) & 7;
			ulong a4 = (a00 >> 12) & 7;

			ulong t = U[a0] ^ (U[a1] << 3) ^ (U[a2] << 6) ^ (U[a3] << 9) ^ (U[a4] << 12);

			u ^= t << k;
			// A ulong shift uses only the count's low six bits, so -k acts as 64 - k and recovers
			// the bits that t << k dropped.
			cc ^= t >> -k;
		}
		while ((k -= 15) > 0);

		z[zOff] ^= u & 0x0001FFFFFFFFFFFFUL;
		z[zOff + 1] ^= (u >> 49) ^ (cc << 15);
	}

	protected static void SpreadSquare(ulong[] x, ulong[] zz)
	{
		WordConverter.aidz(x[0], zz, 0);
		WordConverter.aidz(x[1], zz, 2);
		WordConverter.aidz(x[2], zz, 4);
		// Squaring sends bit i to bit 2i, so bit 192 becomes bit 384, which is word 6 bit 0.
		zz[6] = x[3] & 1UL;
	}
}
