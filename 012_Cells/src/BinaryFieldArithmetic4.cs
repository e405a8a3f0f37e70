/// <summary>
/// Does arithmetic on 233-bit binary polynomials modulo x^233 + x^74 + 1. Each element is four
/// ulong words, and unreduced products are eight words. Addition is XOR. Multiply and Square build
/// an eight-word result in a scratch buffer from ArrayHelper2.alpu, and Reduce folds it back to
/// four words. Invert and RaiseToPower chain these steps. The output array may be the same as an
/// input, and Invert's chain relies on that.
/// </summary>
internal sealed class BinaryFieldArithmetic4
{
	public static void AddWords4(ulong[] x, ulong[] y, ulong[] z)
	{
		z[0] = x[0] ^ y[0];
		z[1] = x[1] ^ y[1];
		z[2] = x[2] ^ y[2];
		z[3] = x[3] ^ y[3];
	}

	public static void AddWords8(ulong[] xx, ulong[] yy, ulong[] zz)
	{
		zz[0] = xx[0] ^ yy[0];
		zz[1] = xx[1] ^ yy[1];
		zz[2] = xx[2] ^ yy[2];
		zz[3] = xx[3] ^ yy[3];
		zz[4] = xx[4] ^ yy[4];
		zz[5] = xx[5] ^ yy[5];
		zz[6] = xx[6] ^ yy[6];
		zz[7] = xx[7] ^ yy[7];
	}

	public static void CopyWithOne(ulong[] x, ulong[] z)
	{
		z[0] = x[0] ^ 1uL;
		z[1] = x[1];
		z[2] = x[2];
		z[3] = x[3];
	}

	private static void AddInPlace(ulong[] x, ulong[] z)
	{
		z[0] ^= x[0];
		z[1] ^= x[1];
		z[2] ^= x[2];
		z[3] ^= x[3];
	}

	public static ulong[] ReadElement(BigNumber2 value)
	{
		return ShiftOps.yps(233, value);
	}

	public static void RaiseToPower(ulong[] x, ulong[] z)
	{
		ulong[] tt = ArrayHelper2.alpu();
		ArrayHelper2.alpr(x, z);
		// i takes the values 1, 3, ..., 231, so there are 116 rounds. Each round runs SquareWords
		// and Reduce twice on z and then XORs in x, starting from z = x.
		for (int i = 1; i < 233; i += 2)
		{
			SquareWords(z, tt);
			Reduce(tt, z);
			SquareWords(z, tt);
			Reduce(tt, z);
			AddInPlace(x, z);
		}
	}

	public static void Invert(ulong[] x, ulong[] z)
	{
		if (ArrayHelper2.alps(x))
		{
			throw new global::System.InvalidOperationException();
		}
		ulong[] t0 = ArrayHelper2.alpt();
		ulong[] t1 = ArrayHelper2.alpt();
		// This is an addition chain. t holds x^(2^k - 1) for k = 2, 3, 6, 7, 14, 28, 29, 58, 116
		// and finally 232. For example, squaring x^3 and multiplying by x gives x^7 (k = 3). The
		// last Square gives x^(2^233 - 2), the inverse in a field of 2^233 elements.
		Square(x, t0);
		Multiply(t0, x, t0);
		Square(t0, t0);
		Multiply(t0, x, t0);
		SquareRepeated(t0, 3, t1);
		Multiply(t1, t0, t1);
		Square(t1, t1);
		Multiply(t1, x, t1);
		SquareRepeated(t1, 7, t0);
		Multiply(t0, t1, t0);
		SquareRepeated(t0, 14, t1);
		Multiply(t1, t0, t1);
		Square(t1, t1);
		Multiply(t1, x, t1);
		SquareRepeated(t1, 29, t0);
		Multiply(t0, t1, t0);
		SquareRepeated(t0, 58, t1);
		Multiply(t1, t0, t1);
		SquareRepeated(t1, 116, t0);
		Multiply(t0, t1, t0);
		Square(t0, z);
	}

	public static void Multiply(ulong[] x, ulong[] y, ulong[] z)
	{
		ulong[] tt = ArrayHelper2.alpu();
		KaratsubaMultiply(x, y, tt);
		Reduce(tt, z);
	}

	public static void MultiplyAndAdd(ulong[] x, ulong[] y, ulong[] zz)
	{
		ulong[] tt = ArrayHelper2.alpu();
		KaratsubaMultiply(x, y, tt);
		AddWords8(zz, tt, zz);
	}

	public static void Reduce(ulong[] xx, ulong[] z)
	{
		ulong x0 = xx[0];
		ulong x1 = xx[1];
		ulong x2 = xx[2];
		ulong x3 = xx[3];
		ulong x4 = xx[4];
		ulong x5 = xx[5];
		ulong x6 = xx[6];
		ulong x7 = xx[7];
		// High words fold down using x^233 = x^74 + 1. Word 7 (bit 448) lands at bit 215 (x3 <<
		// 23, x4 >> 41) and at bit 289 (x4 << 33, x5 >> 31). Folding runs from word 7 down to word
		// 4, so each word has collected its carries before it is folded.
		x3 ^= x7 << 23;
		x4 ^= (x7 >> 41) ^ (x7 << 33);
		x5 ^= x7 >> 31;
		x2 ^= x6 << 23;
		x3 ^= (x6 >> 41) ^ (x6 << 33);
		x4 ^= x6 >> 31;
		x1 ^= x5 << 23;
		x2 ^= (x5 >> 41) ^ (x5 << 33);
		x3 ^= x5 >> 31;
		x0 ^= x4 << 23;
		x1 ^= (x4 >> 41) ^ (x4 << 33);
		x2 ^= x4 >> 31;
		// Bits 233 and up in word 3 (everything above its low 41 bits) fold into bit 0 and into
		// bit 74, which is word 1, bit 10.
		ulong top = x3 >> 41;
		z[0] = x0 ^ top;
		z[1] = x1 ^ (top << 10);
		z[2] = x2;
		z[3] = x3 & 0x1FFFFFFFFFFuL;
	}

	public static void ReduceTail(ulong[] z, int offset)
	{
		ulong last = z[offset + 3];
		ulong top = last >> 41;
		z[offset] ^= top;
		z[offset + 1] ^= top << 10;
		z[offset + 3] = last & 0x1FFFFFFFFFFuL;
	}

	public static void ExpandAndReduce(ulong[] x, ulong[] z)
	{
		ulong lo0 = WordConverter.aiea(x[0]);
		ulong lo1 = WordConverter.aiea(x[1]);
		ulong even0 = (lo0 & 0xFFFFFFFFu) | (lo1 << 32);
		ulong odd0 = (lo0 >> 32) | (lo1 & 0xFFFFFFFF00000000uL);
		ulong hi0 = WordConverter.aiea(x[2]);
		ulong hi1 = WordConverter.aiea(x[3]);
		ulong even1 = (hi0 & 0xFFFFFFFFu) | (hi1 << 32);
		ulong odd1 = (hi0 >> 32) | (hi1 & 0xFFFFFFFF00000000uL);
		ulong top = odd1 >> 27;
		odd1 ^= (odd0 >> 27) | (odd1 << 37);
		odd0 ^= odd0 << 37;
		ulong[] tt = ArrayHelper2.alpu();
		// Shift 32 goes to word 0 bit 32, shift 117 to word 1 bit 53, and shift 191 to word 2 bit
		// 63. Here >> -bits shifts right by 64 - bits, because C# masks ulong shift counts to six
		// bits.
		int[] shifts = new int[3]
		{
			32,
			117,
			191
		};
		for (int i = 0; i < shifts.Length; i++)
		{
			int word = shifts[i] >> 6;
			int bits = shifts[i] & 0x3F;
			tt[word] ^= odd0 << bits;
			tt[word + 1] ^= (odd1 << bits) | (odd0 >> -bits);
			tt[word + 2] ^= (top << bits) | (odd1 >> -bits);
			tt[word + 3] ^= top >> -bits;
		}
		Reduce(tt, z);
		z[0] ^= even0;
		z[1] ^= even1;
	}

	public static void Square(ulong[] x, ulong[] z)
	{
		ulong[] tt = ArrayHelper2.alpu();
		SquareWords(x, tt);
		Reduce(tt, z);
	}

	public static void SquareAndAdd(ulong[] x, ulong[] zz)
	{
		ulong[] tt = ArrayHelper2.alpu();
		SquareWords(x, tt);
		AddWords8(zz, tt, zz);
	}

	public static void SquareRepeated(ulong[] x, int n, ulong[] z)
	{
		ulong[] tt = ArrayHelper2.alpu();
		SquareWords(x, tt);
		Reduce(tt, z);
		while ((n = n - 1) > 0)
		{
			SquareWords(z, tt);
			Reduce(tt, z);
		}
	}

	public static uint GetTraceBit(ulong[] x)
	{
		return (uint)(x[0] ^ (x[2] >> 31)) & 1u;
	}

	/// <summary>
	/// Repacks eight 59-bit limbs into 64-bit words, with limb i starting at bit 59*i. For example,
	/// limb 1 puts its low 5 bits into word 0 (&lt;&lt; 59) and the rest into word 1.
	/// </summary>
	protected static void MultiplyByX(ulong[] zz)
	{
		ulong z0 = zz[0];
		ulong z1 = zz[1];
		ulong z2 = zz[2];
		ulong z3 = zz[3];
		ulong z4 = zz[4];
		ulong z5 = zz[5];
		ulong z6 = zz[6];
		ulong z7 = zz[7];
		zz[0] = z0 ^ (z1 << 59);
		zz[1] = (z1 >> 5) ^ (z2 << 54);
		zz[2] = (z2 >> 10) ^ (z3 << 49);
		zz[3] = (z3 >> 15) ^ (z4 << 44);
		zz[4] = (z4 >> 20) ^ (z5 << 39);
		zz[5] = (z5 >> 25) ^ (z6 << 34);
		zz[6] = (z6 >> 30) ^ (z7 << 29);
		zz[7] = z7 >> 35;
	}

	/// <summary>
	/// Splits the 233 bits into 59-bit limbs covering bits 0-58, 59-117, 118-176 and 177-232, so
	/// each limb product fits in two limbs.
	/// </summary>
	protected static void MaskElement(ulong[] x, ulong[] z)
	{
		ulong x0 = x[0];
		ulong x1 = x[1];
		ulong x2 = x[2];
		ulong x3 = x[3];
		z[0] = x0 & 0x7FFFFFFFFFFFFFFuL;
		z[1] = (x0 >> 59 ^ x1 << 5) & 0x7FFFFFFFFFFFFFFuL;
		z[2] = (x1 >> 54 ^ x2 << 10) & 0x7FFFFFFFFFFFFFFuL;
		z[3] = x2 >> 49 ^ x3 << 15;
	}

	protected static void KaratsubaMultiply(ulong[] x, ulong[] y, ulong[] zz)
	{
		ulong[] f = new ulong[4];
		ulong[] g = new ulong[4];
		MaskElement(x, f);
		MaskElement(y, g);
		// The four diagonal limb products come first. The prefix-XOR loops then spread them, and
		// the cross terms from XORed limb pairs are added. Results stay in 59-bit limbs until
		// MultiplyByX repacks them.
		MultiplyWord(f[0], g[0], zz, 0);
		MultiplyWord(f[1], g[1], zz, 1);
		MultiplyWord(f[2], g[2], zz, 2);
		MultiplyWord(f[3], g[3], zz, 3);
		for (int i = 5; i > 0; i--)
		{
			zz[i] ^= zz[i - 1];
		}
		MultiplyWord(f[0] ^ f[1], g[0] ^ g[1], zz, 1);
		MultiplyWord(f[2] ^ f[3], g[2] ^ g[3], zz, 3);
		for (int j = 7; j > 1; j--)
		{
			zz[j] ^= zz[j - 2];
		}
		ulong a0 = f[0] ^ f[2];
		ulong a1 = f[1] ^ f[3];
		ulong b0 = g[0] ^ g[2];
		ulong b1 = g[1] ^ g[3];
		MultiplyWord(a0 ^ a1, b0 ^ b1, zz, 3);
		ulong[] p = new ulong[3];
		MultiplyWord(a0, b0, p, 0);
		MultiplyWord(a1, b1, p, 1);
		ulong p0 = p[0];
		ulong p1 = p[1];
		ulong p2 = p[2];
		zz[2] ^= p0;
		zz[3] ^= p0 ^ p1;
		zz[4] ^= p2 ^ p1;
		zz[5] ^= p2;
		MultiplyByX(zz);
	}

	protected static void MultiplyWord(ulong x, ulong y, ulong[] z, int offset)
	{
		ulong[] u = new ulong[8];
		u[1] = y;
		u[2] = u[1] << 1;
		u[3] = u[2] ^ y;
		u[4] = u[2] << 1;
		u[5] = u[4] ^ y;
		u[6] = u[3] << 1;
		u[7] = u[6] ^ y;
		uint j = (uint)x;
		ulong h = 0uL;
		ulong l = u[(int)j & 7] ^ (u[(int)(j >> 3) & 7] << 3);
		// After the low 6 bits, k steps through 54, 48, ..., 6; x has at most 59 bits, so nothing
		// above is needed. h receives the bits of g that shift past l, via a right shift of 64 -
		// k.
		int k = 54;
		do
		{
			j = (uint)(x >> k);
			ulong g = u[(int)j & 7] ^ (u[(int)(j >> 3) & 7] << 3);
			l ^= g << k;
			h ^= g >> -k;
			k -= 6;
		}
		while (k > 0);
		z[offset] ^= l & 0x7FFFFFFFFFFFFFFuL;
		z[offset + 1] ^= l >> 59 ^ (h << 5);
	}

	protected static void SquareWords(ulong[] x, ulong[] zz)
	{
		WordConverter.aidz(x[0], zz, 0);
		WordConverter.aidz(x[1], zz, 2);
		WordConverter.aidz(x[2], zz, 4);
		WordConverter.aidz(x[3], zz, 6);
	}
}
