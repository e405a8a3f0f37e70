/*
 * Arithmetic modulo p = 2^255 − 19 on ten-limb int arrays whose limbs alternate 26, 26, 25, 26, 25
 * bits in each 128-bit half, so the value is the sum of each limb times 2 to its bit offset. Add,
 * Subtract, Negate and the increment helpers work limb by limb with no carry. Multiply, Square and
 * MultiplyByScalar fold anything past 2^256 back in as ×38 and leave limbs loosely carried. Carry,
 * Reduce and Normalize bring limbs back into range, and Normalize must run before IsZero or Encode
 * give exact answers. Invert and TrySqrt build on the exponent chain in PowPm5d8, and the mask
 * helpers choose between values without branching.
 */
using System;

internal abstract class FieldArithmetic5
{
	/// <summary>
	/// Adds limb by limb with no carry, so limbs can grow past their 26- or 25-bit widths until a
	/// later Carry or Normalize.
	/// </summary>
	public static void Add(int[] x, int[] y, int[] z)
	{
		for (int i = 0; i < 10; i++)
		{
			z[i] = x[i] + y[i];
		}
	}

	/// <summary>
	/// Adds 1 to the value by bumping only limb 0; no carry follows, so a limb at 2^26 − 1 becomes
	/// 2^26 until the next Carry.
	/// </summary>
	public static void AddOne(int[] z)
	{
		int[] array = z;
		
		array[0]++;
	}

	/// <summary>
	/// Adds 2 to the power of that limb's bit offset; for example, index 1 adds 2^26 and index 2
	/// adds 2^52. index must be 0–9.
	/// </summary>
	public static void IncrementAt(int[] z, int index)
	{
		int[] array = z;
		
		array[index]++;
	}

	/// <summary>
	/// Both inputs are read into locals before either output is written, so sum or difference may
	/// be the same array as x or y; nothing is carried.
	/// </summary>
	public static void AddAndSubtract(int[] x, int[] y, int[] sum, int[] difference)
	{
		for (int i = 0; i < 10; i++)
		{
			int xi = x[i];
			int yi = y[i];
			sum[i] = xi + yi;
			difference[i] = xi - yi;
		}
	}

	/// <summary>
	/// Propagates carries in interleaved rounds. Limbs 0, 1, 3, 5, 6 and 8 end masked to their
	/// widths, while limbs 2, 4, 7 and 9 may end a little above 25 bits because they take a carry
	/// after their last mask.
	/// </summary>
	public static void Carry(int[] z)
	{
		int z0 = z[0];
		int z1 = z[1];
		int z2 = z[2];
		int z3 = z[3];
		int z4 = z[4];
		int z5 = z[5];
		int z6 = z[6];
		int z7 = z[7];
		int z8 = z[8];
		int z9 = z[9];
		// First round: the 26-bit limbs 1, 3, 6 and 8 pass their excess upward; 67108863 is 2^26 −
		// 1.
		z2 += z1 >> 26;
		z1 &= 67108863;
		z4 += z3 >> 26;
		z3 &= 67108863;
		z7 += z6 >> 26;
		z6 &= 67108863;
		z9 += z8 >> 26;
		z8 &= 67108863;
		// Second round: the 25-bit limbs pass their excess upward; 33554431 is 2^25 − 1.
		z3 += z2 >> 25;
		z2 &= 33554431;
		z5 += z4 >> 25;
		z4 &= 33554431;
		z8 += z7 >> 25;
		z7 &= 33554431;
		// Limb 9's carry sits at 2^256, which is 38 mod p. For example, z9 = 2^25 + 5 keeps 5 and
		// adds 38 to z0.
		z0 += (z9 >> 25) * 38;
		z9 &= 33554431;
		// Third round re-carries the limbs that just received input; limbs 2, 4, 7 and 9 are not
		// masked again.
		z1 += z0 >> 26;
		z0 &= 67108863;
		z6 += z5 >> 26;
		z5 &= 67108863;
		z2 += z1 >> 26;
		z1 &= 67108863;
		z4 += z3 >> 26;
		z3 &= 67108863;
		z7 += z6 >> 26;
		z6 &= 67108863;
		z9 += z8 >> 26;
		z8 &= 67108863;
		z[0] = z0;
		z[1] = z1;
		z[2] = z2;
		z[3] = z3;
		z[4] = z4;
		z[5] = z5;
		z[6] = z6;
		z[7] = z7;
		z[8] = z8;
		z[9] = z9;
	}

	/// <summary>
	/// condition acts as a bit mask. With -1, the ten limbs of x at xOffset replace those of z at
	/// zOffset; with 0, z is unchanged. The same reads and writes happen in both cases.
	/// </summary>
	public static void ConditionalXorCopy(int condition, int[] x, int xOffset, int[] z, int zOffset)
	{
		for (int i = 0; i < 10; i++)
		{
			int zi = z[zOffset + i];
			int diff = zi ^ x[xOffset + i];
			zi ^= diff & condition;
			z[zOffset + i] = zi;
		}
	}

	/// <summary>
	/// negate must be 0 or 1, which makes mask 0 or -1. Then (v ^ -1) + 1 = −v; for example, 5
	/// gives -6 + 1 = -5. With 0, every limb is unchanged.
	/// </summary>
	public static void ConditionalNegate(int negate, int[] z)
	{
		int mask = 0 - negate;
		for (int i = 0; i < 10; i++)
		{
			z[i] = (z[i] ^ mask) - mask;
		}
	}

	/// <summary>
	/// Copies one ten-limb element between arrays at the given offsets, such as into or out of a
	/// block from CreateMultiple.
	/// </summary>
	public static void CopyRange(int[] x, int xOffset, int[] z, int zOffset)
	{
		for (int i = 0; i < 10; i++)
		{
			z[zOffset + i] = x[xOffset + i];
		}
	}

	public static int[] Create()
	{
		return new int[10];
	}

	/// <summary>
	/// Places count elements back to back, with element k starting at 10·k; for example, count 3
	/// gives 30 ints at offsets 0, 10 and 20.
	/// </summary>
	public static int[] CreateMultiple(int count)
	{
		int size = 10;
		

		return new int[size * count];
	}

	/// <summary>
	/// swap must be 0 or 1. With 1, diff is xi ^ yi and each limb pair is exchanged; with 0, diff
	/// is 0 and both arrays keep their values.
	/// </summary>
	public static void ConditionalSwap(int swap, int[] x, int[] y)
	{
		int mask = 0 - swap;
		for (int i = 0; i < 10; i++)
		{
			int xi = x[i];
			int yi = y[i];
			int diff = mask & (xi ^ yi);
			x[i] = xi ^ diff;
			y[i] = yi ^ diff;
		}
	}

	/// <summary>
	/// Reads 32 little-endian bytes: bytes 0–15 fill limbs 0–4 and bytes 16–31 fill limbs 5–9. Limb
	/// 9 is cut to 24 bits, which drops bit 255, so the result is below 2^255.
	/// </summary>
	public static void Decode(byte[] bytes, int offset, int[] z)
	{
		FieldArithmetic5.DecodeHalf(bytes, offset, z, 0);
		FieldArithmetic5.DecodeHalf(bytes, offset + 16, z, 5);
		z[9] &= 16777215;
	}

	/// <summary>
	/// Splits 128 bits into limbs at bit offsets 0, 26, 52, 77 and 103. A limb that straddles two
	/// words joins the high bits of one word with the low bits of the next; for example, limb 1 is
	/// w0 &gt;&gt; 26 (6 bits) with w1 &lt;&lt; 6 above it.
	/// </summary>
	private static void DecodeHalf(byte[] bytes, int offset, int[] z, int zOffset)
	{
		uint w0 = FieldArithmetic5.ReadUInt32(bytes, offset);
		uint w1 = FieldArithmetic5.ReadUInt32(bytes, offset + 4);
		uint w2 = FieldArithmetic5.ReadUInt32(bytes, offset + 8);
		uint w3 = FieldArithmetic5.ReadUInt32(bytes, offset + 12);
		z[zOffset] = ((int)w0 & 67108863);
		z[zOffset + 1] = (((int)w1 << 6 | (int)(w0 >> 26)) & 67108863);
		z[zOffset + 2] = (((int)w2 << 12 | (int)(w1 >> 20)) & 33554431);
		z[zOffset + 3] = (((int)w3 << 19 | (int)(w2 >> 13)) & 67108863);
		// Limb 4 is the top 25 bits of w3; the unsigned shift keeps it non-negative, so no mask is
		// needed.
		z[zOffset + 4] = (int)(w3 >> 7);
	}

	/// <summary>
	/// Little-endian: bytes[offset] is the lowest byte.
	/// </summary>
	private static uint ReadUInt32(byte[] bytes, int offset)
	{
		return (uint)((int)bytes[offset] | (int)bytes[++offset] << 8 | (int)bytes[++offset] << 16 | (int)bytes[++offset] << 24);
	}

	/// <summary>
	/// Inverse of Decode. Limbs are joined with OR, so each must already be non-negative and within
	/// its width, as after Normalize; otherwise bits spill into neighbouring fields.
	/// </summary>
	public static void Encode(int[] x, byte[] bytes, int offset)
	{
		FieldArithmetic5.EncodeHalf(x, 0, bytes, offset);
		FieldArithmetic5.EncodeHalf(x, 5, bytes, offset + 16);
	}

	/// <summary>
	/// Shifts that pass bit 31 drop bits, and the next word picks them up. For example, x1 &lt;&lt;
	/// 26 keeps x1's low 6 bits and x1 &gt;&gt; 6 supplies the other 20.
	/// </summary>
	private static void EncodeHalf(int[] x, int xOffset, byte[] bytes, int offset)
	{
		uint x1;
		uint x0 = (uint)x[xOffset];
		uint x2, x3;
		x1 = (uint)x[xOffset + 1];
		x2 = (uint)x[xOffset + 2];
		x3 = (uint)x[xOffset + 3];
		uint x4 = (uint)x[xOffset + 4];
		FieldArithmetic5.WriteUInt32(x0 | x1 << 26, bytes, offset);
		FieldArithmetic5.WriteUInt32(x1 >> 6 | x2 << 20, bytes, offset + 4);
		FieldArithmetic5.WriteUInt32(x2 >> 12 | x3 << 13, bytes, offset + 8);
		FieldArithmetic5.WriteUInt32(x3 >> 19 | x4 << 7, bytes, offset + 12);
	}

	private static void WriteUInt32(uint value, byte[] bytes, int offset)
	{
		bytes[offset] = (byte)value;
		bytes[++offset] = (byte)(value >> 8);
		bytes[++offset] = (byte)(value >> 16);
		bytes[++offset] = (byte)(value >> 24);
	}

	/// <summary>
	/// Inverts by Fermat: t2 receives x^(2^252 − 3) and t1 receives x^3. Three squarings and one
	/// multiply give x^(8·(2^252 − 3) + 3) = x^(2^255 − 21) = x^(p − 2). Zero maps to zero, and z
	/// may be x because x is read before z is written.
	/// </summary>
	public static void Invert(int[] x, int[] z)
	{
		int[] t1 = FieldArithmetic5.Create();
		int[] t2 = FieldArithmetic5.Create();
		FieldArithmetic5.PowPm5d8(x, t1, t2);
		FieldArithmetic5.SquareRepeated(t2, 3, t2);
		FieldArithmetic5.Multiply(t2, t1, z);
	}

	/// <summary>
	/// Returns -1 when every limb is 0 and 0 otherwise, without branching. The upper 16 bits are
	/// folded into the lower 16 so no set bit is lost, and a negative value keeps bit 15. Only 0
	/// gives a negative result after subtracting 1: 0 gives -1 &gt;&gt; 31 = -1, while 7 gives 6
	/// &gt;&gt; 31 = 0.
	/// </summary>
	public static int ZeroMask(int[] x)
	{
		int bits = 0;
		for (int i = 0; i < 10; i++)
		{
			bits |= x[i];
		}
		bits |= bits >> 16;
		bits &= 65535;
		return bits - 1 >> 31;
	}

	/// <summary>
	/// True only when every limb is zero. A value equal to p is zero mod p but has non-zero limbs,
	/// which is why TrySqrt normalizes first.
	/// </summary>
	public static bool IsZero(int[] x)
	{
		int[] array = x;

		return FieldArithmetic5.ZeroMask(array) != 0;
	}

	/// <summary>
	/// Multiplies every limb by an int using 64-bit products. The 25-bit limbs 2, 4, 7 and 9 are
	/// split first, and their carries feed limbs 3, 5 and 8, and limb 0 via ×38. The 26-bit limbs
	/// are then carried upward, so limbs 2, 4, 7 and 9 end as their masked part plus one carry and
	/// may exceed 25 bits slightly.
	/// </summary>
	public static void MultiplyByScalar(int[] x, int multiplier, int[] z)
	{
		int x0 = x[0];
		int x1 = x[1];
		int x2 = x[2];
		int x3 = x[3];
		int x4 = x[4];
		int x5 = x[5];
		int x6 = x[6];
		int x7 = x[7];
		int x8 = x[8];
		int x9 = x[9];
		long p2 = (long)x2 * (long)multiplier;
		x2 = (int)p2 & 33554431;
		p2 >>= 25;
		long p4 = (long)x4 * (long)multiplier;
		x4 = (int)p4 & 33554431;
		p4 >>= 25;
		long p7 = (long)x7 * (long)multiplier;
		x7 = (int)p7 & 33554431;
		p7 >>= 25;
		long p9 = (long)x9 * (long)multiplier;
		x9 = (int)p9 & 33554431;
		p9 >>= 25;
		// Limb 9's carry is at 2^256, which is 38 mod p; for example, a carry of 3 adds 114 to
		// limb 0.
		p9 *= 38L;
		p9 += (long)x0 * (long)multiplier;
		z[0] = ((int)p9 & 67108863);
		p9 >>= 26;
		p4 += (long)x5 * (long)multiplier;
		z[5] = ((int)p4 & 67108863);
		p4 >>= 26;
		p9 += (long)x1 * (long)multiplier;
		z[1] = ((int)p9 & 67108863);
		p9 >>= 26;
		p2 += (long)x3 * (long)multiplier;
		z[3] = ((int)p2 & 67108863);
		p2 >>= 26;
		p4 += (long)x6 * (long)multiplier;
		z[6] = ((int)p4 & 67108863);
		p4 >>= 26;
		p7 += (long)x8 * (long)multiplier;
		z[8] = ((int)p7 & 67108863);
		p7 >>= 26;
		z[2] = x2 + (int)p9;
		z[4] = x4 + (int)p2;
		z[7] = x7 + (int)p4;
		z[9] = x9 + (int)p7;
	}

	/// <summary>
	/// Splits each operand into a low half (limbs 0–4) and a high half (limbs 5–9) at 2^128. It
	/// uses f = low·low, g = high·high and h = (low + high)·(low + high), so the middle term is h −
	/// f − g. All of x and y is read before z is written, so z may be x or y, as PowPm5d8 does.
	/// Limbs must be small enough for these sums of products to fit in a long.
	/// </summary>
	public static void Multiply(int[] x, int[] y, int[] z)
	{
		int x0 = x[0];
		int y0 = y[0];
		int x1 = x[1];
		int y1 = y[1];
		int x2 = x[2];
		int y2 = y[2];
		int x3 = x[3];
		int y3 = y[3];
		int x4 = x[4];
		int y4 = y[4];
		int x5 = x[5];
		int y5 = y[5];
		int x6 = x[6];
		int y6 = y[6];
		int x7 = x[7];
		int y7 = y[7];
		int x8 = x[8];
		int y8 = y[8];
		int x9 = x[9];
		int y9 = y[9];
		long f0 = (long)x0 * (long)y0;
		long f1 = (long)x0 * (long)y1 + (long)x1 * (long)y0;
		long f2 = (long)x0 * (long)y2 + (long)x1 * (long)y1 + (long)x2 * (long)y0;
		long f3 = (long)x1 * (long)y2 + (long)x2 * (long)y1;
		// A product whose two offsets add to one more than its column's start is doubled: x1·y2
		// sits at 26 + 52 = 78 while column 3 starts at 77, and x0·y3 sits at 77 exactly.
		f3 <<= 1;
		f3 += (long)x0 * (long)y3 + (long)x3 * (long)y0;
		long f4 = (long)x2 * (long)y2;
		f4 <<= 1;
		f4 += (long)x0 * (long)y4 + (long)x1 * (long)y3 + (long)x3 * (long)y1 + (long)x4 * (long)y0;
		long f5 = (long)x1 * (long)y4 + (long)x2 * (long)y3 + (long)x3 * (long)y2 + (long)x4 * (long)y1;
		f5 <<= 1;
		long f6 = (long)x2 * (long)y4 + (long)x4 * (long)y2;
		f6 <<= 1;
		f6 += (long)x3 * (long)y3;
		long f7 = (long)x3 * (long)y4 + (long)x4 * (long)y3;
		long f8 = (long)x4 * (long)y4;
		f8 <<= 1;
		long g0 = (long)x5 * (long)y5;
		long g1 = (long)x5 * (long)y6 + (long)x6 * (long)y5;
		long g2 = (long)x5 * (long)y7 + (long)x6 * (long)y6 + (long)x7 * (long)y5;
		long g3 = (long)x6 * (long)y7 + (long)x7 * (long)y6;
		g3 <<= 1;
		g3 += (long)x5 * (long)y8 + (long)x8 * (long)y5;
		long g4 = (long)x7 * (long)y7;
		g4 <<= 1;
		g4 += (long)x5 * (long)y9 + (long)x6 * (long)y8 + (long)x8 * (long)y6 + (long)x9 * (long)y5;
		long g5 = (long)x6 * (long)y9 + (long)x7 * (long)y8 + (long)x8 * (long)y7 + (long)x9 * (long)y6;
		long g6 = (long)x7 * (long)y9 + (long)x9 * (long)y7;
		g6 <<= 1;
		g6 += (long)x8 * (long)y8;
		long g7 = (long)x8 * (long)y9 + (long)x9 * (long)y8;
		long g8 = (long)x9 * (long)y9;
		// The g terms are folded into f ahead of time so each output column needs one expression;
		// anything past 2^256 folds as ×38. g5 and g8 skip the doubling that f5 and f8 get, so
		// their factor is 76 = 2·38.
		f0 -= g5 * 76L;
		f1 -= g6 * 38L;
		f2 -= g7 * 38L;
		f3 -= g8 * 76L;
		f5 -= g0;
		f6 -= g1;
		f7 -= g2;
		f8 -= g3;
		// Forms low + high for h; the separate low halves are not read after this.
		x0 += x5;
		y0 += y5;
		x1 += x6;
		y1 += y6;
		x2 += x7;
		y2 += y7;
		x3 += x8;
		y3 += y8;
		x4 += x9;
		y4 += y9;
		long h0 = (long)x0 * (long)y0;
		long h1 = (long)x0 * (long)y1 + (long)x1 * (long)y0;
		long h2 = (long)x0 * (long)y2 + (long)x1 * (long)y1 + (long)x2 * (long)y0;
		long h3 = (long)x1 * (long)y2 + (long)x2 * (long)y1;
		h3 <<= 1;
		h3 += (long)x0 * (long)y3 + (long)x3 * (long)y0;
		long h4 = (long)x2 * (long)y2;
		h4 <<= 1;
		h4 += (long)x0 * (long)y4 + (long)x1 * (long)y3 + (long)x3 * (long)y1 + (long)x4 * (long)y0;
		long h5 = (long)x1 * (long)y4 + (long)x2 * (long)y3 + (long)x3 * (long)y2 + (long)x4 * (long)y1;
		h5 <<= 1;
		long h6 = (long)x2 * (long)y4 + (long)x4 * (long)y2;
		h6 <<= 1;
		h6 += (long)x3 * (long)y3;
		long h7 = (long)x3 * (long)y4 + (long)x4 * (long)y3;
		long h8 = (long)x4 * (long)y4;
		h8 <<= 1;
		// Columns 8 and 9 are carried first so their overflow past 2^256 can join column 5's term
		// in the ×38 fold into limb 0. The remaining columns then carry upward in 26/25-bit steps.
		long t = f8 + (h3 - f3);
		int z8 = (int)t & 67108863;
		t >>= 26;
		t += h4 - f4 - g4;
		int z9 = (int)t & 33554431;
		t >>= 25;
		t = f0 + (t + h5 - f5) * 38L;
		z[0] = ((int)t & 67108863);
		t >>= 26;
		t += f1 + (h6 - f6) * 38L;
		z[1] = ((int)t & 67108863);
		t >>= 26;
		t += f2 + (h7 - f7) * 38L;
		z[2] = ((int)t & 33554431);
		t >>= 25;
		t += f3 + (h8 - f8) * 38L;
		z[3] = ((int)t & 67108863);
		t >>= 26;
		t += f4 + g4 * 38L;
		z[4] = ((int)t & 33554431);
		t >>= 25;
		t += f5 + (h0 - f0);
		z[5] = ((int)t & 67108863);
		t >>= 26;
		t += f6 + (h1 - f1);
		z[6] = ((int)t & 67108863);
		t >>= 26;
		t += f7 + (h2 - f2);
		z[7] = ((int)t & 33554431);
		t >>= 25;
		t += z8;
		z[8] = ((int)t & 67108863);
		t >>= 26;
		// Limb 9 takes the last carry unmasked, so it may sit slightly above 25 bits.
		z[9] = z9 + (int)t;
	}

	/// <summary>
	/// Negates limb by limb; limbs become negative until a later carry or reduction.
	/// </summary>
	public static void Negate(int[] x, int[] z)
	{
		for (int i = 0; i < 10; i++)
		{
			z[i] = -x[i];
		}
	}

	/// <summary>
	/// Bit 23 of limb 9 is bit 254 of the value. When it is set, the first Reduce adds 19, so a
	/// value in [p, 2^255) crosses 2^255; the second Reduce folds that crossing back and subtracts
	/// the 19, leaving value − p. When the bit is clear, both passes only carry.
	/// </summary>
	public static void Normalize(int[] z)
	{
		int sign = z[9] >> 23 & 1;
		FieldArithmetic5.Reduce(z, sign);
		FieldArithmetic5.Reduce(z, -sign);
	}

	public static void SetOne(int[] z)
	{
		z[0] = 1;
		for (int i = 1; i < 10; i++)
		{
			z[i] = 0;
		}
	}

	/// <summary>
	/// Computes x^(2^252 − 3) into rz with an addition chain where each local xk holds x^(2^k − 1).
	/// For example, x3 = x^7 squared twice is x^28, and times x2 = x^3 that gives x^31 = x^(2^5 −
	/// 1). rx2 keeps x^3 for Invert. Several names share one array, and each is overwritten only
	/// after its last read.
	/// </summary>
	private static void PowPm5d8(int[] x, int[] rx2, int[] rz)
	{
		int[] x2 = rx2;
		FieldArithmetic5.Square(x, x2);
		FieldArithmetic5.Multiply(x, x2, x2);
		int[] x3 = FieldArithmetic5.Create();
		FieldArithmetic5.Square(x2, x3);
		FieldArithmetic5.Multiply(x, x3, x3);
		int[] x5 = x3;
		FieldArithmetic5.SquareRepeated(x3, 2, x5);
		FieldArithmetic5.Multiply(x2, x5, x5);
		int[] x10 = FieldArithmetic5.Create();
		FieldArithmetic5.SquareRepeated(x5, 5, x10);
		FieldArithmetic5.Multiply(x5, x10, x10);
		int[] x15 = FieldArithmetic5.Create();
		FieldArithmetic5.SquareRepeated(x10, 5, x15);
		FieldArithmetic5.Multiply(x5, x15, x15);
		int[] x25 = x5;
		FieldArithmetic5.SquareRepeated(x15, 10, x25);
		FieldArithmetic5.Multiply(x10, x25, x25);
		int[] x50 = x10;
		FieldArithmetic5.SquareRepeated(x25, 25, x50);
		FieldArithmetic5.Multiply(x25, x50, x50);
		int[] x75 = x15;
		FieldArithmetic5.SquareRepeated(x50, 25, x75);
		FieldArithmetic5.Multiply(x25, x75, x75);
		int[] x125 = x25;
		FieldArithmetic5.SquareRepeated(x75, 50, x125);
		FieldArithmetic5.Multiply(x50, x125, x125);
		int[] x250 = x50;
		FieldArithmetic5.SquareRepeated(x125, 125, x250);
		FieldArithmetic5.Multiply(x125, x250, x250);
		// x250 squared twice is x^(2^252 − 4); one more factor of x gives 2^252 − 3.
		int[] t = x125;
		FieldArithmetic5.SquareRepeated(x250, 2, t);
		FieldArithmetic5.Multiply(t, x, rz);
	}

	/// <summary>
	/// Folds bit 255 and above of limb 9 into limb 0 as ×19, since 2^255 is 19 mod p, and adds
	/// x·19. It then carries through all ten limbs; for example, z9 = 2^24 + 3 with x = 0 adds 19
	/// to limb 0 and keeps 3. x may be negative because the long carry shifts arithmetically.
	/// </summary>
	private static void Reduce(int[] z, int x)
	{
		int z9 = z[9];
		int top = z9 & 16777215;
		long c = (long)(((z9 >> 24) + x) * 19);
		c += (long)z[0];
		z[0] = ((int)c & 67108863);
		c >>= 26;
		c += (long)z[1];
		z[1] = ((int)c & 67108863);
		c >>= 26;
		c += (long)z[2];
		z[2] = ((int)c & 33554431);
		c >>= 25;
		c += (long)z[3];
		z[3] = ((int)c & 67108863);
		c >>= 26;
		c += (long)z[4];
		z[4] = ((int)c & 33554431);
		c >>= 25;
		c += (long)z[5];
		z[5] = ((int)c & 67108863);
		c >>= 26;
		c += (long)z[6];
		z[6] = ((int)c & 67108863);
		c >>= 26;
		c += (long)z[7];
		z[7] = ((int)c & 33554431);
		c >>= 25;
		c += (long)z[8];
		z[8] = ((int)c & 67108863);
		c >>= 26;
		z[9] = top + (int)c;
	}

	/// <summary>
	/// Follows Multiply with y = x. Each u holds a doubled limb, so a symmetric pair appears once;
	/// for example, f5 = u1·u4 + u2·u3 = 4·x1·x4 + 4·x2·x3, as in Multiply. All limbs are read
	/// first, so z may be x.
	/// </summary>
	public static void Square(int[] x, int[] z)
	{
		int x0 = x[0];
		int x1 = x[1];
		int x2 = x[2];
		int x3 = x[3];
		int x4 = x[4];
		int x5 = x[5];
		int x6 = x[6];
		int x7 = x[7];
		int x8 = x[8];
		int x9 = x[9];
		int u1 = x1 * 2;
		int u2 = x2 * 2;
		int u3 = x3 * 2;
		int u4 = x4 * 2;
		long f0 = (long)x0 * (long)x0;
		long f1 = (long)x0 * (long)u1;
		long f2 = (long)x0 * (long)u2 + (long)x1 * (long)x1;
		long f3 = (long)u1 * (long)u2 + (long)x0 * (long)u3;
		long f4 = (long)x2 * (long)u2 + (long)x0 * (long)u4 + (long)x1 * (long)u3;
		long f5 = (long)u1 * (long)u4 + (long)u2 * (long)u3;
		long f6 = (long)u2 * (long)u4 + (long)x3 * (long)x3;
		long f7 = (long)x3 * (long)u4;
		long f8 = (long)x4 * (long)u4;
		int u5 = x6 * 2;
		int u6 = x7 * 2;
		int u7 = x8 * 2;
		int u8 = x9 * 2;
		long g0 = (long)x5 * (long)x5;
		long g1 = (long)x5 * (long)u5;
		long g2 = (long)x5 * (long)u6 + (long)x6 * (long)x6;
		long g3 = (long)u5 * (long)u6 + (long)x5 * (long)u7;
		long g4 = (long)x7 * (long)u6 + (long)x5 * (long)u8 + (long)x6 * (long)u7;
		long g5 = (long)u5 * (long)u8 + (long)u6 * (long)u7;
		long g6 = (long)u6 * (long)u8 + (long)x8 * (long)x8;
		long g7 = (long)x8 * (long)u8;
		long g8 = (long)x9 * (long)u8;
		// g5 and g8 are already doubled through u5–u8, so every fold here uses 38.
		f0 -= g5 * 38L;
		f1 -= g6 * 38L;
		f2 -= g7 * 38L;
		f3 -= g8 * 38L;
		f5 -= g0;
		f6 -= g1;
		f7 -= g2;
		f8 -= g3;
		x0 += x5;
		x1 += x6;
		x2 += x7;
		x3 += x8;
		x4 += x9;
		// Recomputes the doubled limbs from the summed halves for h.
		u1 = x1 * 2;
		u2 = x2 * 2;
		u3 = x3 * 2;
		u4 = x4 * 2;
		long h0 = (long)x0 * (long)x0;
		long h1 = (long)x0 * (long)u1;
		long h2 = (long)x0 * (long)u2 + (long)x1 * (long)x1;
		long h3 = (long)u1 * (long)u2 + (long)x0 * (long)u3;
		long h4 = (long)x2 * (long)u2 + (long)x0 * (long)u4 + (long)x1 * (long)u3;
		long h5 = (long)u1 * (long)u4 + (long)u2 * (long)u3;
		long h6 = (long)u2 * (long)u4 + (long)x3 * (long)x3;
		long h7 = (long)x3 * (long)u4;
		long h8 = (long)x4 * (long)u4;
		long t = f8 + (h3 - f3);
		int z8 = (int)t & 67108863;
		t >>= 26;
		t += h4 - f4 - g4;
		int z9 = (int)t & 33554431;
		t >>= 25;
		t = f0 + (t + h5 - f5) * 38L;
		z[0] = ((int)t & 67108863);
		t >>= 26;
		t += f1 + (h6 - f6) * 38L;
		z[1] = ((int)t & 67108863);
		t >>= 26;
		t += f2 + (h7 - f7) * 38L;
		z[2] = ((int)t & 33554431);
		t >>= 25;
		t += f3 + (h8 - f8) * 38L;
		z[3] = ((int)t & 67108863);
		t >>= 26;
		t += f4 + g4 * 38L;
		z[4] = ((int)t & 33554431);
		t >>= 25;
		t += f5 + (h0 - f0);
		z[5] = ((int)t & 67108863);
		t >>= 26;
		t += f6 + (h1 - f1);
		z[6] = ((int)t & 67108863);
		t >>= 26;
		t += f7 + (h2 - f2);
		z[7] = ((int)t & 33554431);
		t >>= 25;
		t += z8;
		z[8] = ((int)t & 67108863);
		t >>= 26;
		z[9] = z9 + (int)t;
	}

	/// <summary>
	/// Squares n times in total; for n = 3, one square runs before the loop and the loop runs for n
	/// = 2 and 1. An n of 0 or less still squares once.
	/// </summary>
	public static void SquareRepeated(int[] x, int n, int[] z)
	{
		FieldArithmetic5.Square(x, z);
		while (--n > 0)
		{
			FieldArithmetic5.Square(z, z);
		}
	}

	/// <summary>
	/// Looks for z with v·z² = u without inverting v, using the candidate x = u·v³·(u·v⁷)^(2^252 −
	/// 3). If v·x² = u, x is returned; if v·x² = −u, x·RootNegOne is returned. Otherwise the method
	/// returns false and z is untouched.
	/// </summary>
	public static bool TrySqrt(int[] u, int[] v, int[] z)
	{
		int[] uv3 = FieldArithmetic5.Create();
		int[] uv7 = FieldArithmetic5.Create();
		// uv3 becomes u·v, then u·v³; uv7 becomes v², then v⁴, then u·v⁷.
		FieldArithmetic5.Multiply(u, v, uv3);
		FieldArithmetic5.Square(v, uv7);
		FieldArithmetic5.Multiply(uv3, uv7, uv3);
		FieldArithmetic5.Square(uv7, uv7);
		FieldArithmetic5.Multiply(uv7, uv3, uv7);
		int[] t = FieldArithmetic5.Create();
		int[] x = FieldArithmetic5.Create();
		FieldArithmetic5.PowPm5d8(uv7, t, x);
		FieldArithmetic5.Multiply(x, uv3, x);
		int[] vx2 = FieldArithmetic5.Create();
		FieldArithmetic5.Square(x, vx2);
		FieldArithmetic5.Multiply(vx2, v, vx2);
		// Normalizes first because IsZero tests limbs, and v·x² − u can be zero mod p while its
		// limbs are not.
		FieldArithmetic5.Subtract(vx2, u, t);
		FieldArithmetic5.Normalize(t);
		if (FieldArithmetic5.IsZero(t))
		{
			FieldArithmetic5.CopyRange(x, 0, z, 0);
			return true;
		}
		// The sum v·x² + u being zero means v·x² = −u.
		FieldArithmetic5.Add(vx2, u, t);
		FieldArithmetic5.Normalize(t);
		if (FieldArithmetic5.IsZero(t))
		{
			FieldArithmetic5.Multiply(x, FieldArithmetic5.RootNegOne, z);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Subtracts limb by limb with no borrow; limbs may go negative until a later Carry or
	/// Normalize.
	/// </summary>
	public static void Subtract(int[] x, int[] y, int[] z)
	{
		for (int i = 0; i < 10; i++)
		{
			z[i] = x[i] - y[i];
		}
	}

	/// <summary>
	/// Subtracts 1 from limb 0 only, which may leave it at -1 with no borrow.
	/// </summary>
	public static void DecrementFirst(int[] z)
	{
		int[] array = z;
		
		array[0]--;
	}

	public static void SetZero(int[] z)
	{
		for (int i = 0; i < 10; i++)
		{
			z[i] = 0;
		}
	}

	/// <summary>
	/// The factor TrySqrt applies to its candidate when v·x² equals −u.
	/// </summary>
	private static readonly int[] RootNegOne;
}
