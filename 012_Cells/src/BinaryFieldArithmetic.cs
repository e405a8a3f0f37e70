/*
 * Arithmetic on elements of a 571-bit binary field, each held as 9 ulong words with the lowest
 * word first and only the low 59 bits of the top word used (8 × 64 + 59 = 571). Addition is
 * word-wise XOR. Multiply, Square and SquareN first form an 18-word double-length value, and
 * Reduce folds it back to 9 words. Invert is a fixed chain of SquareN and Multiply calls, Sqrt
 * repeats Spread and Reduce, and FromBytes ends in Multiply and Add.
 */
using System;

internal sealed class BinaryFieldArithmetic
{
	private static readonly ulong[] oddFactor;

	public static void Add(ulong[] x, ulong[] y, ulong[] z)
	{
		// Nine words cover the whole element, so no reduction is needed, and z may be x or y
		// because each word is read before it is written.
		for (int i = 0; i < 9; i++)
		{
			z[i] = x[i] ^ y[i];
		}
	}

	private static void AddSegments(ulong[] x, int xOff, ulong[] y, int yOff, ulong[] z, int zOff)
	{
		for (int i = 0; i < 9; i++)
		{
			z[zOff + i] = x[xOff + i] ^ y[yOff + i];
		}
	}

	private static void AddSegmentsTo(ulong[] x, int xOff, ulong[] y, int yOff, ulong[] z, int zOff)
	{
		for (int i = 0; i < 9; i++)
		{
			z[zOff + i] ^= x[xOff + i] ^ y[yOff + i];
		}
	}

	public static void AddWide(ulong[] xx, ulong[] yy, ulong[] zz)
	{
		for (int i = 0; i < 18; i++)
		{
			zz[i] = xx[i] ^ yy[i];
		}
	}

	public static void CopyPlusOne(ulong[] x, ulong[] z)
	{
		z[0] = x[0] ^ 1ul;
		for (int i = 1; i < 9; i++)
		{
			z[i] = x[i];
		}
	}

	private static void AddInPlace(ulong[] x, ulong[] z)
	{
		for (int i = 0; i < 9; i++)
		{
			z[i] ^= x[i];
		}
	}

	public static ulong[] Allocate(BigNumber2 value)
	{
		return ShiftOps.yps(571, value);
	}

	/// <summary>
	/// Each pass squares z twice, giving z^4, and then adds x. With i stepping 1, 3, ..., 569 there
	/// are 285 passes, and all of them share the one wide buffer tt.
	/// </summary>
	public static void Sqrt(ulong[] x, ulong[] z)
	{
		ulong[] tt = WordArray2.lsj();
		WordArray2.lsi(x, z);
		for (int i = 1; i < 571; i += 2)
		{
			Spread(z, tt);
			Reduce(tt, z);
			Spread(z, tt);
			Reduce(tt, z);
			AddInPlace(x, z);
		}
	}

	/// <summary>
	/// Throws InvalidOperationException when WordArray2.lsj(x) is true. The chain reuses partial
	/// powers: t2 holds x squared until its first multiply, then the product after the 15-fold
	/// squaring, which is used again in the last step, so the steps cannot be reordered.
	/// </summary>
	public static void Invert(ulong[] x, ulong[] z)
	{
		if (WordArray2.lsj(x))
		{
			throw new InvalidOperationException();
		}
		ulong[] t0 = WordArray2.lsi();
		ulong[] t1 = WordArray2.lsi();
		ulong[] t2 = WordArray2.lsi();
		Square(x, t2);
		Square(t2, t0);
		Square(t0, t1);
		Multiply(t0, t1, t0);
		SquareN(t0, 2, t1);
		Multiply(t0, t1, t0);
		Multiply(t0, t2, t0);
		SquareN(t0, 5, t1);
		Multiply(t0, t1, t0);
		SquareN(t1, 5, t1);
		Multiply(t0, t1, t0);
		SquareN(t0, 15, t1);
		Multiply(t0, t1, t2);
		SquareN(t2, 30, t0);
		SquareN(t0, 30, t1);
		Multiply(t0, t1, t0);
		SquareN(t0, 60, t1);
		Multiply(t0, t1, t0);
		SquareN(t1, 60, t1);
		Multiply(t0, t1, t0);
		SquareN(t0, 180, t1);
		Multiply(t0, t1, t0);
		SquareN(t1, 180, t1);
		Multiply(t0, t1, t0);
		Multiply(t0, t2, z);
	}

	/// <summary>
	/// The product is formed in a fresh wide buffer and only Reduce writes z, so z may be x or y.
	/// Invert relies on this in calls such as Multiply(t0, t1, t0).
	/// </summary>
	public static void Multiply(ulong[] x, ulong[] y, ulong[] z)
	{
		ulong[] tt = WordArray2.lsj();
		MultiplyCore(x, y, tt);
		Reduce(tt, z);
	}

	public static void MultiplyAccumulate(ulong[] x, ulong[] y, ulong[] zz)
	{
		ulong[] tt = WordArray2.lsj();
		MultiplyCore(x, y, tt);
		AddWide(zz, tt, zz);
	}

	/// <summary>
	/// The final fold shows x^571 = x^10 + x^5 + x^2 + 1. Word i sits at bit 64i = 64(i-9) + 576,
	/// and x^576 reduces to x^15 + x^10 + x^7 + x^5. So each high word goes into word i-9 shifted
	/// left by 5, 7, 10 and 15, and into word i-8 shifted right by 59, 57, 54 and 49, working from
	/// the top down with carry holding the lower contribution.
	/// </summary>
	public static void Reduce(ulong[] xx, ulong[] z)
	{
		// xx[9] is folded last because it first takes bits from xx[17]; upper keeps that updated
		// value.
		ulong upper = xx[9];
		ulong word = xx[17];
		ulong carry = upper;
		upper = carry ^ word >> 59 ^ word >> 57 ^ word >> 54 ^ word >> 49;
		carry = xx[8] ^ word << 5 ^ word << 7 ^ word << 10 ^ word << 15;
		for (int i = 16; i >= 10; i--)
		{
			word = xx[i];
			z[i - 8] = carry ^ word >> 59 ^ word >> 57 ^ word >> 54 ^ word >> 49;
			carry = xx[i - 9] ^ word << 5 ^ word << 7 ^ word << 10 ^ word << 15;
		}
		word = upper;
		z[1] = carry ^ word >> 59 ^ word >> 57 ^ word >> 54 ^ word >> 49;
		carry = xx[0] ^ word << 5 ^ word << 7 ^ word << 10 ^ word << 15;
		// Bits 571 to 575, the five above the low 59 of z[8], fold once more into z[0] by the same
		// polynomial, and the mask then clears them.
		ulong top = z[8];
		ulong t = top >> 59;
		z[0] = carry ^ t ^ t << 2 ^ t << 5 ^ t << 10;
		z[8] = top & 576460752303423487ul;
	}

	public static void ReduceAt(ulong[] z, int offset)
	{
		ulong top = z[offset + 8];
		ulong t = top >> 59;
		z[offset] ^= t ^ t << 2 ^ t << 5 ^ t << 10;
		z[offset + 8] = top & 576460752303423487ul;
	}

	public static void FromBytes(ulong[] x, ulong[] z)
	{
		ulong[] evenBits = WordArray2.lsi();
		ulong[] oddBits = WordArray2.lsi();
		int pos = 0;
		for (int i = 0; i < 4; i++)
		{
			ulong low = WordConverter.aiea(x[pos++]);
			ulong high = WordConverter.aiea(x[pos++]);
			evenBits[i] = low & 4294967295ul | high << 32;
			oddBits[i] = low >> 32 | high & 18446744069414584320ul;
		}
		ulong last = WordConverter.aiea(x[pos]);
		evenBits[4] = last & 4294967295ul;
		oddBits[4] = last >> 32;
		Multiply(oddBits, oddFactor, z);
		Add(z, evenBits, z);
	}

	public static void Square(ulong[] x, ulong[] z)
	{
		ulong[] tt = WordArray2.lsj();
		Spread(x, tt);
		Reduce(tt, z);
	}

	public static void SquareAdd(ulong[] x, ulong[] zz)
	{
		ulong[] tt = WordArray2.lsj();
		Spread(x, tt);
		AddWide(zz, tt, zz);
	}

	public static void SquareN(ulong[] x, int n, ulong[] z)
	{
		ulong[] tt = WordArray2.lsj();
		Spread(x, tt);
		Reduce(tt, z);
		while (--n > 0)
		{
			Spread(z, tt);
			Reduce(tt, z);
		}
	}

	/// <summary>
	/// x[8] starts at bit 512, so this is the XOR of bits 0, 561 (512 + 49) and 569 (512 + 57),
	/// returned as 0 or 1.
	/// </summary>
	public static uint Trace(ulong[] x)
	{
		return (uint)(x[0] ^ x[8] >> 49 ^ x[8] >> 57) & 1u;
	}

	/// <summary>
	/// Entry k of table, at word 9k, holds y times the 4-bit polynomial k. It is made by shifting
	/// entry k/2 left one bit and reducing, and the odd neighbour is that entry XOR y. For example,
	/// entry 1 gives entries 2 and 3. shifted holds the table 4 bits higher, so each byte of x
	/// picks a low-nibble and a high-nibble entry.
	/// </summary>
	protected static void MultiplyCore(ulong[] x, ulong[] y, ulong[] zz)
	{
		ulong[] table = new ulong[144];
		Array.Copy(y, 0, table, 9, 9);
		int offset = 0;
		for (int i = 7; i > 0; i--)
		{
			offset += 18;
			ShiftOps.ypr(9, table, offset >> 1, 0ul, table, offset);
			ReduceAt(table, offset);
			AddSegments(table, 9, table, offset, table, offset + 9);
		}
		ulong[] shifted = new ulong[table.Length];
		ShiftOps.ypr(table.Length, table, 0, 4, 0ul, shifted, 0);
		uint mask = 15u;
		// Odd-indexed words of x are added at word j - 1. The eight 8-bit shifts after their byte
		// rounds total 64 bits, one word, which moves them to word j; even words follow with no
		// shift after the last byte.
		for (int k = 56; k >= 0; k -= 8)
		{
			for (int j = 1; j < 9; j += 2)
			{
				uint bits = (uint)(x[j] >> k);
				uint low = bits & mask;
				uint high = bits >> 4 & mask;
				AddSegmentsTo(table, 9 * (int)low, shifted, 9 * (int)high, zz, j - 1);
			}
			ShiftOps.ypr(16, zz, 0, 8, 0ul);
		}
		for (int k = 56; k >= 0; k -= 8)
		{
			for (int j = 0; j < 9; j += 2)
			{
				uint bits = (uint)(x[j] >> k);
				uint low = bits & mask;
				uint high = bits >> 4 & mask;
				AddSegmentsTo(table, 9 * (int)low, shifted, 9 * (int)high, zz, j);
			}
			if (k > 0)
			{
				ShiftOps.ypr(18, zz, 0, 8, 0ul);
			}
		}
	}

	/// <summary>
	/// products[v] holds y times the 5-bit polynomial v, built by doubling and adding y. The
	/// ten-word result is XORed into z from zOff onward, so it accumulates rather than overwrites.
	/// </summary>
	protected static void MultiplyByWord(ulong[] x, ulong y, ulong[] z, int zOff)
	{
		ulong[] products = new ulong[32];
		products[1] = y;
		for (int i = 2; i < 32; i += 2)
		{
			products[i] = products[i >> 1] << 1;
			products[i + 1] = products[i] ^ y;
		}
		ulong low = 0ul;
		for (int i = 0; i < 9; i++)
		{
			ulong word = x[i];
			uint index = (uint)word;
			low ^= products[(int)index & 31];
			ulong high = 0ul;
			int shift = 60;
			do
			{
				index = (uint)(word >> shift);
				ulong product = products[(int)index & 31];
				low ^= product << shift;
				// C# masks a 64-bit shift count to six bits, so -shift acts as 64 - shift; for
				// example, shift 60 gives product >> 4.
				high ^= product >> -shift;
			}
			while ((shift -= 5) > 0);
			// Building products by left shifts drops top bits when y has any of its top four bits
			// set. For each such bit, (long)(y << k) >> 63 is all ones, and the masked, shifted
			// word restores those bits into high.
			for (int k = 0; k < 4; k++)
			{
				word = (word & 17256631552825064414ul) >> 1;
				high ^= word & (ulong)((long)(y << k) >> 63);
			}
			z[zOff + i] ^= low;
			low = high;
		}
		z[zOff + 9] ^= low;
	}

	protected static void Spread(ulong[] x, ulong[] zz)
	{
		for (int i = 0; i < 9; i++)
		{
			WordConverter.aidz(x[i], zz, i * 2);
		}
	}
}
