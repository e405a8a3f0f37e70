/*
 * Arithmetic in the binary field GF(2^193), with each element held as four 64-bit words where bit
 * i is the coefficient of x^i; after reduction only bit 0 of word 3 is used. Multiply and Square
 * first build an unreduced product of up to seven words, then Reduce folds it back using x^193 =
 * x^15 + 1. The Add variants XOR the unreduced product into an accumulator instead, so several
 * terms can be summed and reduced once. Multiplication splits operands into 49-bit limbs and
 * combines limb products Karatsuba-style. Invert and SquareLoop are built only from squaring,
 * multiplying and reducing.
 */
using System;

internal static class BinaryFieldMath2
{
    public static void Xor(ulong[] x, ulong[] y, ulong[] z)
    {
        z[0] = x[0] ^ y[0];
        z[1] = x[1] ^ y[1];
        z[2] = x[2] ^ y[2];
        z[3] = x[3] ^ y[3];
    }

    public static void XorInto(ulong[] x, ulong[] y, ulong[] z)
    {
        z[0] ^= x[0] ^ y[0];
        z[1] ^= x[1] ^ y[1];
        z[2] ^= x[2] ^ y[2];
        z[3] ^= x[3] ^ y[3];
    }

    public static void Xor7Words(ulong[] x, ulong[] y, ulong[] z)
    {
        z[0] = x[0] ^ y[0];
        z[1] = x[1] ^ y[1];
        z[2] = x[2] ^ y[2];
        z[3] = x[3] ^ y[3];
        z[4] = x[4] ^ y[4];
        z[5] = x[5] ^ y[5];
        z[6] = x[6] ^ y[6];
    }

    /// <summary>
    /// Adding 1 in this field flips only the constant coefficient, which is bit 0 of word 0.
    /// </summary>
    public static void CopyPlusOne(ulong[] x, ulong[] z)
    {
        z[0] = x[0] ^ (ulong)1;
        z[1] = x[1];
        z[2] = x[2];
        z[3] = x[3];
    }

    public static void XorInPlace(ulong[] x, ulong[] z)
    {
        z[0] ^= x[0];
        z[1] ^= x[1];
        z[2] ^= x[2];
        z[3] ^= x[3];
    }

    public static ulong[] CreateElement(BigNumber x)
    {
        return ArrayFactory.ahoi(193, x);
    }

    /// <summary>
    /// Runs 96 passes (i = 1, 3, ..., 191). Each pass squares z twice with reduction and then adds
    /// x, so it maps z to z^4 + x, starting from what BigIntArithmetic.eblr leaves in z.
    /// </summary>
    public static void SquareLoop(ulong[] x, ulong[] z)
    {
        ulong[] tmp = BigIntArithmetic.eblu();
        BigIntArithmetic.eblr(x, z);
        for (int i = 1; i < 193; i += 2)
        {
            ImplSquare(z, tmp);
            Reduce(tmp, z);
            ImplSquare(z, tmp);
            Reduce(tmp, z);
            XorInPlace(x, z);
        }
    }

    /// <summary>
    /// Computes x^(2^193 - 2), which is the inverse of x in this field. Tracking exponent bits, t0
    /// = x^14 (bits 1..3) after the second Multiply. Each later SquareRepeated(t0, n) shifts that
    /// run of ones up by n, and the following Multiply joins the two runs, giving 6, 12, 24, 48, 96
    /// and finally 192 ones at bits 1..192.
    /// </summary>
    public static void Invert(ulong[] x, ulong[] z)
    {
        if (BigIntArithmetic.ebls(x))
        {
            throw new InvalidOperationException();
        }

        ulong[] t0 = BigIntArithmetic.eblt();
        ulong[] t1 = BigIntArithmetic.eblt();
        Square(x, t0);
        SquareRepeated(t0, 1, t1);
        Multiply(t0, t1, t0);
        SquareRepeated(t1, 1, t1);
        Multiply(t0, t1, t0);
        SquareRepeated(t0, 3, t1);
        Multiply(t0, t1, t0);
        SquareRepeated(t0, 6, t1);
        Multiply(t0, t1, t0);
        SquareRepeated(t0, 12, t1);
        Multiply(t0, t1, t0);
        SquareRepeated(t0, 24, t1);
        Multiply(t0, t1, t0);
        SquareRepeated(t0, 48, t1);
        Multiply(t0, t1, t0);
        SquareRepeated(t0, 96, t1);
        Multiply(t0, t1, z);
    }

    public static void Multiply(ulong[] x, ulong[] y, ulong[] z)
    {
        ulong[] tt = BigIntArithmetic.eblu();
        ImplMultiply(x, y, tt);
        Reduce(tt, z);
    }

    public static void MultiplyAdd(ulong[] x, ulong[] y, ulong[] z)
    {
        ulong[] tt = BigIntArithmetic.eblu();
        ImplMultiply(x, y, tt);
        Xor7Words(z, tt, z);
    }

    /// <summary>
    /// ImplMultiply XORs into z rather than assigning, so all eight words must start at zero. The
    /// result is left unreduced.
    /// </summary>
    public static void MultiplyInto(ulong[] x, ulong[] y, ulong[] z)
    {
        Array.Clear(z, 0, 8);
        ImplMultiply(x, y, z);
    }

    /// <summary>
    /// Words 6, 5 and 4 are folded in that order. A bit at position p lands at p - 193 and p - 178,
    /// which gives the shifts by 63, 1, 14 and 50. Going top-down lets bits that word 6 pushes into
    /// word 4 be folded again. Last, the bits of word 3 above bit 0 (t, positions 193 and up) go to
    /// bits 0 and 15.
    /// </summary>
    public static void Reduce(ulong[] x, ulong[] z)
    {
        ulong x0 = x[0], x1 = x[1], x2 = x[2], x3 = x[3];
        ulong x4 = x[4], x5 = x[5], x6 = x[6];

        x2 ^= x6 << 63;
        x3 ^= (x6 >> 1) ^ (x6 << 14);
        x4 ^= (x6 >> 50);
        x1 ^= x5 << 63;
        x2 ^= (x5 >> 1) ^ (x5 << 14);
        x3 ^= (x5 >> 50);
        x0 ^= x4 << 63;
        x1 ^= (x4 >> 1) ^ (x4 << 14);
        x2 ^= (x4 >> 50);

        ulong t = x3 >> 1;

        z[0] = x0 ^ t ^ (t << 15);
        z[1] = x1 ^ (t >> 49);
        z[2] = x2;
        z[3] = x3 & 1;
    }

    /// <summary>
    /// Folds only the excess held in word 3 at zOff, so any higher words must already be clear.
    /// Example: bit 193 (word 3 bit 1) becomes bit 0 of x and is XORed into bits 0 and 15 of word
    /// 0.
    /// </summary>
    public static void ReduceAt(ulong[] z, int zOff)
    {
        ulong z3 = z[zOff + 3];
        ulong x = z3 >> 1;
        z[zOff + 0] ^= x ^ (x << 15);
        z[zOff + 1] ^= (x >> 49);
        z[zOff + 3] = z3 & 1;
    }

    public static void ReduceWide(ulong[] a, ulong[] r)
    {
        ulong z0, z1;
        ulong w0 = BitInterleaver.InterleavePair64(a[0], a[1], out z0);
        ulong w1 = BitInterleaver.SplitHalves(a[2], out z1);
        z1 ^= (a[3] << 32);
        r[0] = z0 ^ (w0 << 8);
        r[1] = z1 ^ (w1 << 8) ^ (w0 >> 56) ^ (w0 << 33);
        r[2] = (w1 >> 56) ^ (w1 << 33) ^ (w0 >> 31);
        r[3] = (w1 >> 31);
    }

    public static void Square(ulong[] x, ulong[] z)
    {
        ulong[] tt = BigIntArithmetic.eblu();
        ImplSquare(x, tt);
        Reduce(tt, z);
    }

    public static void SquareAdd(ulong[] x, ulong[] z)
    {
        ulong[] tt = BigIntArithmetic.eblu();
        ImplSquare(x, tt);
        Xor7Words(z, tt, z);
    }

    public static void SquareExpand(ulong[] x, ulong[] z)
    {
        ImplSquare(x, z);
    }

    /// <summary>
    /// At least one squaring always happens, and the loop adds n - 1 more; n = 3 yields x^8.
    /// </summary>
    public static void SquareRepeated(ulong[] x, int n, ulong[] z)
    {
        ulong[] tt = BigIntArithmetic.eblu();
        ImplSquare(x, tt);
        Reduce(tt, z);
        while (--n > 0)
        {
            ImplSquare(z, tt);
            Reduce(tt, z);
        }
    }

    public static uint GetLowBit(ulong[] x)
    {
        return (uint)x[0] & 1;
    }

    /// <summary>
    /// Repacks eight words, where word k is a limb starting at bit 49k, into contiguous 64-bit
    /// words. For example, limb 4 starts at bit 196, so it enters word 3 shifted left by 4, and its
    /// top bits reach word 4 through &gt;&gt; 60.
    /// </summary>
    private static void ImplCompactExt(ulong[] z)
    {
        ulong z0, z1, z2, z3, z4, z5, z6, z7;
        z0 = z[0];
        z1 = z[1];
        z2 = z[2];
        z3 = z[3];
        z4 = z[4];
        z5 = z[5];
        z6 = z[6];
        z7 = z[7];
        
        z[0] = z0 ^ (z1 << 49);
        z[1] = (z1 >> 15) ^ (z2 << 34);
        z[2] = (z2 >> 30) ^ (z3 << 19);
        z[3] = (z3 >> 45) ^ (z4 <<  4) ^ (z5 << 53);
        z[4] = (z4 >> 60) ^ (z6 << 38) ^ (z5 >> 11);
        z[5] = (z6 >> 26) ^ (z7 << 23);
        z[6] = (z7 >> 41);
        z[7] = 0;
    }

    /// <summary>
    /// Splits an element into limbs starting at bits 0, 49, 98 and 147. The first three keep 49
    /// bits and the last keeps the remaining 46. This size keeps each 15-bit window product in
    /// ImplMulWord within one ulong.
    /// </summary>
    private static void ImplExpand(ulong[] x, ulong[] z)
    {
        ulong x0 = x[0], x1 = x[1], x2 = x[2], x3 = x[3];
        z[0] = (x0                   ) & (ulong.MaxValue >> 15);
        z[1] = (x0 >> 49 ^ x1 << 15) & (ulong.MaxValue >> 15);
        z[2] = (x1 >> 34 ^ x2 << 30) & (ulong.MaxValue >> 15);
        z[3] = (x2 >> 19 ^ x3 << 45);
    }

    private static void ImplMultiply(ulong[] x, ulong[] y, ulong[] z)
    {
        ulong[] A = new ulong[4]; ImplExpand(x, A);
        ulong[] B = new ulong[4]; ImplExpand(y, B);

        // T0[0] is never written, so it stays zero and serves as the product for an all-zero
        // window. Each ImplMulWord call rebuilds entries 1 to 7.
        ulong[] T0 = new ulong[8];
        ImplMulWord(T0, A[0], B[0], z, 0);
        ImplMulWord(T0, A[1], B[1], z, 1);
        ImplMulWord(T0, A[2], B[2], z, 2);
        ImplMulWord(T0, A[3], B[3], z, 3);

        for (int j = 5; j > 0; --j)
        {
            z[j] ^= z[j - 1];
        }

        ImplMulWord(T0, A[0] ^ A[1], B[0] ^ B[1], z, 1);
        ImplMulWord(T0, A[2] ^ A[3], B[2] ^ B[3], z, 3);

        for (int k = 7; k > 1; --k)
        {
            z[k] ^= z[k - 2];
        }

        ulong t0 = A[0] ^ A[2], t1 = A[1] ^ A[3], t2 = B[0] ^ B[2], t3 = B[1] ^ B[3];
        ImplMulWord(T0, t0 ^ t1, t2 ^ t3, z, 3);
        ulong[] T1 = new ulong[3];
        ImplMulWord(T0, t0, t2, T1, 0);
        ImplMulWord(T0, t1, t3, T1, 1);

        ulong u0 = T1[0], u1 = T1[1], u2 = T1[2];
        z[2] ^=     u0;
        z[3] ^= u1 ^ u0;
        z[4] ^= u2 ^ u1;
        z[5] ^=     u2;

        ImplCompactExt(z);
    }

    /// <summary>
    /// Multiplies a 49-bit A by B using a table where T[j] is B times the 3-bit polynomial j. Bits
    /// 0..5 of A are handled first, then 15-bit chunks at k = 36, 21 and 6. v gathers the low 64
    /// bits of the product and u the high bits. The shift w &gt;&gt; -k relies on C# masking shift
    /// counts to six bits, so k = 36 shifts by 28.
    /// </summary>
    private static void ImplMulWord(ulong[] T, ulong A, ulong B, ulong[] z, int zOff)
    {
        T[1] = B;
        T[2] = T[1] << 1;
        T[3] = T[2] ^ B;
        T[4] = T[2] << 1;
        T[5] = T[4] ^ B;
        T[6] = T[3] << 1;
        T[7] = T[6] ^ B;

        uint a = (uint)A;
        ulong u = 0, v = T[(a) & 7] ^ T[(a >> 3) & 7] << 3;
        for (int k = 36; k >= 0; k -= 15)
        {
            a = (uint)(A >> k);
            ulong w = T[(a) & 7] ^ T[(a >> 3) & 7] << 3 ^ T[(a >> 6) & 7] << 6 ^ T[(a >> 9) & 7] << 9
                ^ T[(a >> 12) & 7] << 12;
            v ^=  w  << k;
            u ^= (w >> -k);
        }

        // The product is split at bit 49 and XORed into two consecutive limb slots, which
        // accumulate rather than being overwritten.
        z[zOff] ^= v & (ulong.MaxValue >> 15);
        z[zOff + 1] ^= (v >> 49) ^ (u << 15);
    }

    /// <summary>
    /// Squaring over GF(2) only moves bit i to bit 2i. The low 192 bits go to
    /// BitInterleaver.SpreadArray for words 0 to 5, and bit 192 becomes bit 384, which is bit 0 of
    /// word 6.
    /// </summary>
    private static void ImplSquare(ulong[] x, ulong[] z)
    {
        z[6] = x[3] & 1;
        BitInterleaver.SpreadArray(x, 0, 3, z, 0);
    }
}
