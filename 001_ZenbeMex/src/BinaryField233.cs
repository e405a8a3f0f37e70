/*
 * Implements arithmetic in the binary field GF(2^233) with reduction polynomial x^233 + x^74 + 1.
 * Each element is four 64-bit words, and bit i holds the coefficient of x^i. Addition is XOR.
 * Multiplication splits each operand into 59-bit limbs and builds an unreduced 8-word product from
 * table-driven carry-less word products, combined Karatsuba-style. Reduce then folds the upper
 * words back below bit 233. Squaring, inversion and half-trace are built on these steps, and the
 * class has no fields, so calls share no state.
 */
using System;

internal static class BinaryField233
{
    /// <summary>
    /// Coefficient-wise XOR is both addition and subtraction here, and z may alias x or y because
    /// each word is read before it is written.
    /// </summary>
    public static void Add(ulong[] x, ulong[] y, ulong[] z)
    {
        z[0] = (x[0] ^ y[0]);
        z[1] = (x[1] ^ y[1]);
        z[2] = (x[2] ^ y[2]);
        z[3] = (x[3] ^ y[3]);
    }

    /// <summary>
    /// Leaves z = z + x + y.
    /// </summary>
    public static void AddInPlace(ulong[] x, ulong[] y, ulong[] z)
    {
        z[0] ^= (x[0] ^ y[0]);
        z[1] ^= (x[1] ^ y[1]);
        z[2] ^= (x[2] ^ y[2]);
        z[3] ^= (x[3] ^ y[3]);
    }

    /// <summary>
    /// The same XOR addition over the 8-word unreduced form that products take before Reduce.
    /// </summary>
    public static void AddWide(ulong[] xx, ulong[] yy, ulong[] zz)
    {
        zz[0] = (xx[0] ^ yy[0]);
        zz[1] = (xx[1] ^ yy[1]);
        zz[2] = (xx[2] ^ yy[2]);
        zz[3] = (xx[3] ^ yy[3]);
        zz[4] = (xx[4] ^ yy[4]);
        zz[5] = (xx[5] ^ yy[5]);
        zz[6] = (xx[6] ^ yy[6]);
        zz[7] = (xx[7] ^ yy[7]);
    }

    /// <summary>
    /// Adding the field constant 1 flips only bit 0.
    /// </summary>
    public static void AddOne(ulong[] x, ulong[] z)
    {
        z[0] = (x[0] ^ 1UL);
        z[1] = x[1];
        z[2] = x[2];
        z[3] = x[3];
    }

    public static void XorInto(ulong[] x, ulong[] z)
    {
        z[0] ^= x[0];
        z[1] ^= x[1];
        z[2] ^= x[2];
        z[3] ^= x[3];
    }

    /// <summary>
    /// Passes the field bit width 233 so the value is laid out as a 4-word element.
    /// </summary>
    public static ulong[] DecodeElement(BigNumber value)
    {
        return ArrayFactory.FromBigInteger(233, value);
    }

    /// <summary>
    /// Starts from z = x and repeats z = z^4 + x for i = 1, 3, ..., 231, which is 116 times, so z
    /// ends as the sum of x^(4^k) for k = 0..116, the half-trace. z must not alias x, because x is
    /// added back after z has been overwritten.
    /// </summary>
    public static void SquareRepeated(ulong[] x, ulong[] z)
    {
        ulong[] wide = BigIntArithmetic.CreateExt();
        BigIntArithmetic.Copy(x, z);
        for (int i = 1; i < 233; i += 2)
        {
            SquareWide(z, wide);
            Reduce(wide, z);
            SquareWide(z, wide);
            Reduce(wide, z);
            XorInto(x, z);
        }
    }

    /// <summary>
    /// Computes x^(2^233 - 2), which is x^-1 for nonzero x, with an addition chain. Squaring n
    /// times and multiplying by x^(2^j - 1) gives x^(2^(n+j) - 1), so after each multiply the
    /// exponent is 2^k - 1 for k = 2, 3, 6, 7, 14, 28, 29, 58, 116 and 232. The final square turns
    /// 2^232 - 1 into 2^233 - 2.
    /// </summary>
    public static void Invert(ulong[] x, ulong[] z)
    {
        if (BigIntArithmetic.IsZero(x))
        {
            throw new InvalidOperationException();
        }
        ulong[] t0 = BigIntArithmetic.Create();
        ulong[] t1 = BigIntArithmetic.Create();
        Square(x, t0);
        Multiply(t0, x, t0);
        Square(t0, t0);
        Multiply(t0, x, t0);
        SquareNTimes(t0, 3, t1);
        Multiply(t1, t0, t1);
        Square(t1, t1);
        Multiply(t1, x, t1);
        SquareNTimes(t1, 7, t0);
        Multiply(t0, t1, t0);
        SquareNTimes(t0, 14, t1);
        Multiply(t1, t0, t1);
        Square(t1, t1);
        Multiply(t1, x, t1);
        SquareNTimes(t1, 29, t0);
        Multiply(t0, t1, t0);
        SquareNTimes(t0, 58, t1);
        Multiply(t1, t0, t1);
        SquareNTimes(t1, 116, t0);
        Multiply(t0, t1, t0);
        Square(t0, z);
    }

    /// <summary>
    /// Because the product goes through a separate 8-word buffer, z may alias x or y, and Invert
    /// relies on this.
    /// </summary>
    public static void Multiply(ulong[] x, ulong[] y, ulong[] z)
    {
        ulong[] wide = BigIntArithmetic.CreateExt();
        MultiplyWide(x, y, wide);
        Reduce(wide, z);
    }

    /// <summary>
    /// Leaves the product unreduced, so several products can be summed in zz and reduced once.
    /// </summary>
    public static void MultiplyAccumulate(ulong[] x, ulong[] y, ulong[] zz)
    {
        ulong[] wide = BigIntArithmetic.CreateExt();
        MultiplyWide(x, y, wide);
        AddWide(zz, wide, zz);
    }

    public static void MultiplyClearing(ulong[] x, ulong[] y, ulong[] zz)
    {
        // MultiplyWide XORs its partial products into zz, so zz has to start at zero.
        Array.Clear(zz, 0, 8);
        MultiplyWide(x, y, zz);
    }

    /// <summary>
    /// Uses x^233 = x^74 + 1, which moves a bit at position p &gt;= 233 to p - 233 and p - 159.
    /// Words 7 down to 4 are folded from the top, so bits that higher words push into words 4 and 5
    /// are folded in turn. For example, bit 448 (word 7, bit 0) goes to 215 (word 3 &lt;&lt; 23)
    /// and 289 (word 4 &lt;&lt; 33).
    /// </summary>
    public static void Reduce(ulong[] xx, ulong[] z)
    {
        ulong x3, x4, x2, x5, x1, x6, x7;
        ulong x0 = xx[0];
        x1 = xx[1];
        x2 = xx[2];
        x3 = xx[3];
        x4 = xx[4];
        x5 = xx[5];
        x6 = xx[6];
        x7 = xx[7];
        x3 ^= x7 << 23;
        x4 ^= x7 >> 41 ^ x7 << 33;
        x5 ^= x7 >> 31;
        x2 ^= x6 << 23;
        x3 ^= x6 >> 41 ^ x6 << 33;
        x4 ^= x6 >> 31;
        x1 ^= x5 << 23;
        x2 ^= x5 >> 41 ^ x5 << 33;
        x3 ^= x5 >> 31;
        x0 ^= x4 << 23;
        x1 ^= x4 >> 41 ^ x4 << 33;
        x2 ^= x4 >> 31;
        // Bits 233 and up left in word 3 go to bit 0 and bit 74 (word 1 << 10), and the mask keeps
        // the low 41 bits of word 3.
        ulong top = x3 >> 41;
        z[0] = x0 ^ top;
        z[1] = x1 ^ top << 10;
        z[2] = x2;
        z[3] = x3 & 2199023255551UL;
    }

    /// <summary>
    /// Does the same final fold for an element stored at offset inside a larger array, clearing
    /// bits 233 and above of its top word.
    /// </summary>
    public static void FoldTopWord(ulong[] z, int offset)
    {
        ulong high = z[offset + 3];
        ulong top = high >> 41;
        z[offset] ^= top;
        z[offset + 1] ^= top << 10;
        z[offset + 3] = high & 2199023255551UL;
    }

    /// <summary>
    /// Splits the word pairs with InterleavePair64 into returned and out parts. It multiplies the
    /// returned parts by a fixed sparse polynomial, reduces the result and then XORs the out parts
    /// into the low two words.
    /// </summary>
    public static void ReduceProduct(ulong[] x, ulong[] z)
    {
        ulong even0 = BitInterleaver.InterleavePair64(x[0], x[1], out var odd0);
        ulong odd1;
        ulong even1 = BitInterleaver.InterleavePair64(x[2], x[3], out odd1);
        // These three lines multiply the 128-bit value even1:even0 by 1 + x^37, and high keeps the
        // bits that pass 128.
        ulong high = even1 >> 27;
        even1 ^= (even0 >> 27 | even1 << 37);
        even0 ^= even0 << 37;
        ulong[] wide = BigIntArithmetic.CreateExt();
        int[] positions = new int[]
        {
            32,
            117,
            191
        };
        int[] positionList = positions;
        // Each position p XORs that value shifted left by p into wide, which multiplies it by x^32
        // + x^117 + x^191. C# masks shift counts to six bits, so >> -shift acts as >> (64 -
        // shift), and the shifts here are 32, 53 and 63, none of them zero.
        for (int i = 0; i < positionList.Length; i++)
        {
            int position = positionList[i];
            int word = position >> 6;
            int shift = position & 63;
            wide[word] ^= even0 << shift;
            wide[word + 1] ^= (even1 << shift | even0 >> -shift);
            wide[word + 2] ^= (high << shift | even1 >> -shift);
            wide[word + 3] ^= high >> -shift;
        }
        Reduce(wide, z);
        z[0] ^= odd0;
        z[1] ^= odd1;
    }

    /// <summary>
    /// A square over GF(2) has no cross terms, so the unreduced square is the input's bits spread
    /// into 8 words, which Reduce then brings back to 4.
    /// </summary>
    public static void Square(ulong[] x, ulong[] z)
    {
        ulong[] wide = BigIntArithmetic.CreateExt();
        SquareWide(x, wide);
        Reduce(wide, z);
    }

    public static void SquareAndAdd(ulong[] x, ulong[] zz)
    {
        ulong[] wide = BigIntArithmetic.CreateExt();
        SquareWide(x, wide);
        AddWide(zz, wide, zz);
    }

    public static void ExpandSquare(ulong[] x, ulong[] zz)
    {
        SquareWide(x, zz);
    }

    /// <summary>
    /// The first square is outside the loop, so a count of 0 or less still squares once. With count
    /// 3 there is one square, then --count gives 2 and 1 for two more, and it stops at 0.
    /// </summary>
    public static void SquareNTimes(ulong[] x, int count, ulong[] z)
    {
        ulong[] wide = BigIntArithmetic.CreateExt();
        SquareWide(x, wide);
        Reduce(wide, z);
        while (--count > 0)
        {
            SquareWide(z, wide);
            Reduce(wide, z);
        }
    }

    /// <summary>
    /// Returns the XOR of coefficient 0 and coefficient 159 (word 2, bit 31) as 0 or 1.
    /// </summary>
    public static uint Trace(ulong[] x)
    {
        return (uint)(x[0] ^ x[2] >> 31) & 1u;
    }

    /// <summary>
    /// Repacks an 8-word value whose word k starts at bit 59k into plain 64-bit words. For example,
    /// the low 5 bits of word 1 fill bits 59..63 of word 0.
    /// </summary>
    private static void CompactLimbs(ulong[] zz)
    {
        ulong z1, z2, z3, z4, z5, z6, z7;
        ulong z0 = zz[0];
        z1 = zz[1];
        z2 = zz[2];
        z3 = zz[3];
        z4 = zz[4];
        z5 = zz[5];
        z6 = zz[6];
        z7 = zz[7];
        zz[0] = (z0 ^ z1 << 59);
        zz[1] = (z1 >> 5 ^ z2 << 54);
        zz[2] = (z2 >> 10 ^ z3 << 49);
        zz[3] = (z3 >> 15 ^ z4 << 44);
        zz[4] = (z4 >> 20 ^ z5 << 39);
        zz[5] = (z5 >> 25 ^ z6 << 34);
        zz[6] = (z6 >> 30 ^ z7 << 29);
        zz[7] = z7 >> 35;
    }

    /// <summary>
    /// Makes 59-bit limbs (mask 2^59 - 1) starting at bits 0, 59, 118 and 177, and the unmasked top
    /// limb holds the remaining 56 bits.
    /// </summary>
    private static void SplitLimbs(ulong[] x, ulong[] z)
    {
        ulong x0 = x[0];
        ulong x1 = x[1];
        ulong x2 = x[2];
        ulong x3 = x[3];
        z[0] = (x0 & 576460752303423487UL);
        z[1] = ((x0 >> 59 ^ x1 << 5) & 576460752303423487UL);
        z[2] = ((x1 >> 54 ^ x2 << 10) & 576460752303423487UL);
        z[3] = (x2 >> 49 ^ x3 << 15);
    }

    /// <summary>
    /// Treats operands as 4-limb polynomials in x^59 and uses two levels of Karatsuba. That takes
    /// nine word products instead of sixteen, accumulated in radix 2^59 and then compacted.
    /// </summary>
    private static void MultiplyWide(ulong[] x, ulong[] y, ulong[] zz)
    {
        ulong[] f = new ulong[4];
        ulong[] g = new ulong[4];
        SplitLimbs(x, f);
        SplitLimbs(y, g);
        // Entry 0 stays zero from allocation, and MultiplyWord rewrites entries 1..7 on each call.
        ulong[] table = new ulong[8];
        MultiplyWord(table, f[0], g[0], zz, 0);
        MultiplyWord(table, f[1], g[1], zz, 1);
        MultiplyWord(table, f[2], g[2], zz, 2);
        MultiplyWord(table, f[3], g[3], zz, 3);
        // These downward XOR passes reshape the accumulated products so that the cross products
        // added next supply the Karatsuba middle terms.
        for (int i = 5; i > 0; i--)
        {
            zz[i] ^= zz[i - 1];
        }
        MultiplyWord(table, f[0] ^ f[1], g[0] ^ g[1], zz, 1);
        MultiplyWord(table, f[2] ^ f[3], g[2] ^ g[3], zz, 3);
        for (int j = 7; j > 1; j--)
        {
            zz[j] ^= zz[j - 2];
        }
        ulong f02 = f[0] ^ f[2];
        ulong f13 = f[1] ^ f[3];
        ulong g02 = g[0] ^ g[2];
        ulong g13 = g[1] ^ g[3];
        MultiplyWord(table, f02 ^ f13, g02 ^ g13, zz, 3);
        // Collects (f0+f2)(g0+g2) and (f1+f3)(g1+g3) in a separate 3-limb buffer, which is added
        // at limbs 2..5.
        ulong[] middle = new ulong[]
        {
            0L,
            0L,
            0L
        };
        MultiplyWord(table, f02, g02, middle, 0);
        MultiplyWord(table, f13, g13, middle, 1);
        ulong m0 = middle[0];
        ulong m1 = middle[1];
        ulong m2 = middle[2];
        zz[2] ^= m0;
        zz[3] ^= (m0 ^ m1);
        zz[4] ^= (m2 ^ m1);
        zz[5] ^= m2;
        CompactLimbs(zz);
    }

    /// <summary>
    /// Computes a carry-less product using y times each 3-bit polynomial 0..7. Two lookups cover 6
    /// bits of x, first bits 0..5 and then shifts 54 down to 6, for 60 bits in all. Because shift
    /// is 6..54, &gt;&gt; -shift equals &gt;&gt; (64 - shift). The result is XORed in as a 59-bit
    /// limb at offset and the rest at offset + 1.
    /// </summary>
    private static void MultiplyWord(ulong[] table, ulong x, ulong y, ulong[] z, int offset)
    {
        table[1] = y;
        table[2] = table[1] << 1;
        table[3] = (table[2] ^ y);
        table[4] = table[2] << 1;
        table[5] = (table[4] ^ y);
        table[6] = table[3] << 1;
        table[7] = (table[6] ^ y);
        uint bits = (uint)x;
        ulong high = 0L;
        ulong low = table[(int)bits & 7] ^ table[(int)(bits >> 3) & 7] << 3;
        int shift = 54;
        ulong product;
        int nextShift;
        do
        {
            bits = (uint)(x >> shift);
            product = (table[(int)bits & 7] ^ table[(int)(bits >> 3) & 7] << 3);
            low ^= product << shift;
            high ^= product >> -shift;
            nextShift = shift - 6;
            shift = nextShift;
        }
        while (nextShift > 0);
        z[offset] ^= (low & 576460752303423487UL);
        z[offset + 1] ^= (low >> 59 ^ high << 5);
    }

    private static void SquareWide(ulong[] x, ulong[] zz)
    {
        BitInterleaver.SpreadArray(x, 0, 4, zz, 0);
    }
}
