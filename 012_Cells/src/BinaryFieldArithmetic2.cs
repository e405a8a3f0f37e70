/*
 * Arithmetic on binary polynomials stored as five 64-bit words, using bits 0-282 with the top word
 * kept to 27 bits, reduced by x^283 = x^12 + x^7 + x^5 + 1. Multiply runs MultiplyFull, which cuts
 * each input into five 57-bit limbs, combines 13 carry-less limb products Karatsuba-style and
 * repacks them into wide words, and ReduceProduct folds those back to five. Squaring uses
 * SquareWide with the same reduction, and Invert, ExpChain and DecodeElement are chains of these
 * steps.
 */
using System;

internal sealed class BinaryFieldArithmetic2
{
    private static readonly ulong[] SqrtFactor;

    public static void XorFirstFive(ulong[] a, ulong[] b, ulong[] e)
    {
        e[0] = a[0] ^ b[0];
        e[1] = a[1] ^ b[1];
        e[2] = a[2] ^ b[2];
        e[3] = a[3] ^ b[3];
        e[4] = a[4] ^ b[4];
    }

    public static void XorAllNine(ulong[] a, ulong[] b, ulong[] e)
    {
        e[0] = a[0] ^ b[0];
        e[1] = a[1] ^ b[1];
        e[2] = a[2] ^ b[2];
        e[3] = a[3] ^ b[3];
        e[4] = a[4] ^ b[4];
        e[5] = a[5] ^ b[5];
        e[6] = a[6] ^ b[6];
        e[7] = a[7] ^ b[7];
        e[8] = a[8] ^ b[8];
    }

    /// <summary>
    /// b = a + 1, because flipping bit 0 adds the constant polynomial 1.
    /// </summary>
    public static void LoadOneAndCopy(ulong[] a, ulong[] b)
    {
        b[0] = a[0] ^ 1UL;
        b[1] = a[1];
        b[2] = a[2];
        b[3] = a[3];
        b[4] = a[4];
    }

    private static void XorInto(ulong[] a, ulong[] b)
    {
        b[0] ^= a[0];
        b[1] ^= a[1];
        b[2] ^= a[2];
        b[3] ^= a[3];
        b[4] ^= a[4];
    }

    public static ulong[] CreateElement(BigNumber2 a)
    {
        int m = 283;
        return ShiftOps.yps(m, a);
    }

    /// <summary>
    /// Each of the 141 passes (i = 1, 3, ..., 281) squares b twice, reducing each time, then adds
    /// a; t needs nine words because SquareWide writes words 0-8.
    /// </summary>
    public static void ExpChain(ulong[] a, ulong[] b)
    {
        ulong[] t = ShiftOps.yps(9);

        FieldOps2.avhu(a, b);

        for (int i = 1; i < 283; i += 2)
        {
            SquareWide(b, t);
            ReduceProduct(t, b);

            SquareWide(b, t);
            ReduceProduct(t, b);

            XorInto(a, b);
        }
    }

    public static void Invert(ulong[] a, ulong[] b)
    {
        if (FieldOps2.avhv(a))
        {
            throw new InvalidOperationException();
        }

        ulong[] aa = FieldOps2.avhu();
        ulong[] t0 = FieldOps2.avhu();

        // Addition chain for a^(2^283 - 2), the inverse of a nonzero element: each SquareRepeated
        // by k followed by a multiply lengthens the run of ones in the exponent, giving runs of 2,
        // 4, 8, 16, 17, 34, 35, 70, 140, 141 and 282, and the last square turns 2^282 - 1 into
        // 2^283 - 2.
        Square(a, aa);
        Multiply(aa, a, aa);
        SquareRepeated(aa, 2, t0);
        Multiply(t0, aa, t0);
        SquareRepeated(t0, 4, aa);
        Multiply(aa, t0, aa);
        SquareRepeated(aa, 8, t0);
        Multiply(t0, aa, t0);
        Square(t0, t0);
        Multiply(t0, a, t0);
        SquareRepeated(t0, 17, aa);
        Multiply(aa, t0, aa);
        Square(aa, aa);
        Multiply(aa, a, aa);
        SquareRepeated(aa, 35, t0);
        Multiply(t0, aa, t0);
        SquareRepeated(t0, 70, aa);
        Multiply(aa, t0, aa);
        Square(aa, aa);
        Multiply(aa, a, aa);
        SquareRepeated(aa, 141, t0);
        Multiply(t0, aa, t0);
        Square(t0, b);
    }

    /// <summary>
    /// z must hold ten words, because MultiplyFull writes indices 0-9 while ReduceProduct reads
    /// 0-8.
    /// </summary>
    public static void Multiply(ulong[] a, ulong[] b, ulong[] e)
    {
        ulong[] z = FieldOps2.avhv();
        MultiplyFull(a, b, z);
        ReduceProduct(z, e);
    }

    /// <summary>
    /// Adds the unreduced product into a nine-word e, so several products can be summed and reduced
    /// once.
    /// </summary>
    public static void MultiplyAccumulate(ulong[] a, ulong[] b, ulong[] e)
    {
        ulong[] z = FieldOps2.avhv();
        MultiplyFull(a, b, z);
        XorAllNine(e, z, e);
    }

    /// <summary>
    /// Folds words 8 down to 5, top word first: the bit for x^(64j+i) moves 283 places lower and
    /// also 5, 7 and 12 above that. Bit 0 of word 8 (x^512) lands at bit 229, which is word 3 bit
    /// 37, hence the shifts 37, 42, 44, 49 and the spill-over shifts 27, 22, 20, 15.
    /// </summary>
    public static void ReduceProduct(ulong[] a, ulong[] b)
    {
        ulong a0 = a[0], a1 = a[1], a2 = a[2], a3 = a[3], a4 = a[4];
        ulong a5 = a[5], a6 = a[6], a7 = a[7], a8 = a[8];

        a3 ^= (a8 << 37) ^ (a8 << 42) ^ (a8 << 44) ^ (a8 << 49);
        a4 ^= (a8 >> 27) ^ (a8 >> 22) ^ (a8 >> 20) ^ (a8 >> 15);
        a2 ^= (a7 << 37) ^ (a7 << 42) ^ (a7 << 44) ^ (a7 << 49);
        a3 ^= (a7 >> 27) ^ (a7 >> 22) ^ (a7 >> 20) ^ (a7 >> 15);
        a1 ^= (a6 << 37) ^ (a6 << 42) ^ (a6 << 44) ^ (a6 << 49);
        a2 ^= (a6 >> 27) ^ (a6 >> 22) ^ (a6 >> 20) ^ (a6 >> 15);
        a0 ^= (a5 << 37) ^ (a5 << 42) ^ (a5 << 44) ^ (a5 << 49);
        a1 ^= (a5 >> 27) ^ (a5 >> 22) ^ (a5 >> 20) ^ (a5 >> 15);

        // Bits 27 and up of word 4 are degree 283 or more; t has at most 37 bits, so t << 12 still
        // fits in word 0.
        ulong t = (a4 >> 27);

        b[0] = a0 ^ t ^ (t << 5) ^ (t << 7) ^ (t << 12);
        b[1] = a1;
        b[2] = a2;
        b[3] = a3;
        b[4] = a4 & 0x07FFFFFFUL;
    }

    /// <summary>
    /// Same final fold as ReduceProduct, applied to the five words starting at index b.
    /// </summary>
    public static void FoldTopWord(ulong[] a, int b)
    {
        ulong x = a[b + 4];
        ulong t = x >> 27;

        a[b + 0] ^= t ^ (t << 5) ^ (t << 7) ^ (t << 12);
        a[b + 4] = x & 0x07FFFFFFUL;
    }

    /// <summary>
    /// Each WordConverter.aiea result is split by 32-bit halves: low halves pack into t0-t2 and
    /// high halves into x, and b becomes x times SqrtFactor plus t, with t added to words 0-2 only.
    /// </summary>
    public static void DecodeElement(ulong[] a, ulong[] b)
    {
        ulong c0, c1;
        ulong[] x = FieldOps2.avhu();
        c0 = WordConverter.aiea(a[0]);
        c1 = WordConverter.aiea(a[1]);
        ulong t0 = (c0 & 0xFFFFFFFFUL) | (c1 << 32);
        x[0] = (c0 >> 32) | (c1 & 0xFFFFFFFF00000000UL);

        c0 = WordConverter.aiea(a[2]);
        c1 = WordConverter.aiea(a[3]);
        ulong t1 = (c0 & 0xFFFFFFFFUL) | (c1 << 32);
        x[1] = (c0 >> 32) | (c1 & 0xFFFFFFFF00000000UL);

        c0 = WordConverter.aiea(a[4]);
        ulong t2 = (c0 & 0xFFFFFFFFUL);
        x[2] = (c0 >> 32);
        Multiply(x, SqrtFactor, b);
        b[0] ^= t0;
        b[1] ^= t1;
        b[2] ^= t2;
    }

    public static void Square(ulong[] a, ulong[] b)
    {
        ulong[] aa = ShiftOps.yps(9);
        SquareWide(a, aa);
        ReduceProduct(aa, b);
    }

    public static void SquareAdd(ulong[] a, ulong[] b)
    {
        ulong[] aa = ShiftOps.yps(9);
        SquareWide(a, aa);
        XorAllNine(b, aa, b);
    }

    /// <summary>
    /// Computes a^(2^b); the first square runs before the loop test, so any b of 1 or less squares
    /// exactly once.
    /// </summary>
    public static void SquareRepeated(ulong[] a, int b, ulong[] e)
    {
        ulong[] aa = ShiftOps.yps(9);
        SquareWide(a, aa);
        ReduceProduct(aa, e);
        while (--b > 0)
        {
            SquareWide(e, aa);
            ReduceProduct(aa, e);
        }
    }

    /// <summary>
    /// Xor of bit 0 and bit 271 (word 4, bit 15).
    /// </summary>
    public static uint TraceBit(ulong[] a)
    {
        return (uint)(a[0] ^ (a[4] >> 15)) & 1U;
    }

    /// <summary>
    /// Repacks, in place, ten words spaced 57 bits apart into contiguous 64-bit words: word k
    /// starts at bit 57k, so word 1 supplies the top 7 bits of word 0.
    /// </summary>
    protected static void MultiplyByX(ulong[] a)
    {
        ulong a0 = a[0], a1 = a[1], a2 = a[2], a3 = a[3], a4 = a[4];
        ulong a5 = a[5], a6 = a[6], a7 = a[7], a8 = a[8], a9 = a[9];

        a[0] = a0 ^  (a1 << 57);
        a[1] = (a1 >> 7) ^ (a2 << 50);
        a[2] = (a2 >> 14) ^ (a3 << 43);
        a[3] = (a3 >> 21) ^ (a4 << 36);
        a[4] = (a4 >> 28) ^ (a5 << 29);
        a[5] = (a5 >> 35) ^ (a6 << 22);
        a[6] = (a6 >> 42) ^ (a7 << 15);
        a[7] = (a7 >> 49) ^ (a8 << 8);
        a[8] = (a8 >> 56) ^ (a9 << 1);
        a[9] = (a9 >> 63);
    }

    /// <summary>
    /// Limbs of 57, 57, 57, 57 and 55 bits at offsets 0, 57, 114, 171 and 228, so each limb product
    /// fits in 113 bits.
    /// </summary>
    protected static void SplitLimbs(ulong[] a, ulong[] b)
    {
        ulong a0 = a[0];
        ulong a1 = a[1];
        ulong a2 = a[2];
        ulong a3 = a[3];
        ulong a4 = a[4];

        b[0] = a0 & 0x01FFFFFFFFFFFFFFUL;
        b[1] = ((a0 >> 57) ^ (a1 << 7)) & 0x01FFFFFFFFFFFFFFUL;
        b[2] = ((a1 >> 50) ^ (a2 << 14)) & 0x01FFFFFFFFFFFFFFUL;
        b[3] = ((a2 >> 43) ^ (a3 << 21)) & 0x01FFFFFFFFFFFFFFUL;
        b[4] = (a3 >> 36) ^ (a4 << 28);
    }

    /// <summary>
    /// t holds 13 two-word products, the five diagonal ones at 0-9 and products of xor-combined
    /// limbs at 10-25; the xor network below recombines them into e[0]-e[9] before MultiplyByX
    /// packs them.
    /// </summary>
    protected static void MultiplyFull(ulong[] a, ulong[] b, ulong[] e)
    {
        ulong[] A = new ulong[5];
        ulong[] B = new ulong[5];
        ulong[] t = new ulong[26];
        SplitLimbs(a, A);
        SplitLimbs(b, B);
        CarrylessMultiply64(A[0], B[0], t, 0);
        CarrylessMultiply64(A[1], B[1], t, 2);
        CarrylessMultiply64(A[2], B[2], t, 4);
        CarrylessMultiply64(A[3], B[3], t, 6);
        CarrylessMultiply64(A[4], B[4], t, 8);

        ulong t0, t1, t2, t3, t4, t5, t6, t7, t8, t9, t10, t11;

        t0 = A[0] ^ A[1];
        t1 = B[0] ^ B[1];
        t6 = A[0] ^ A[2];
        t7 = B[0] ^ B[2];
        t4 = A[2] ^ A[4];
        t5 = B[2] ^ B[4];
        t2 = A[3] ^ A[4];
        t3 = B[3] ^ B[4];

        CarrylessMultiply64(t6 ^ A[3], t7 ^ B[3], t, 18);
        CarrylessMultiply64(t4 ^ A[1], t5 ^ B[1], t, 20);

        t8 = t0 ^ t2;
        t9 = t1 ^ t3;
        t10 = t8 ^ A[2];
        t11 = t9 ^ B[2];
        CarrylessMultiply64(t8, t9, t, 22);
        CarrylessMultiply64(t10, t11, t, 24);
        CarrylessMultiply64(t0, t1, t, 10);
        CarrylessMultiply64(t6, t7, t, 12);
        CarrylessMultiply64(t4, t5, t, 14);
        CarrylessMultiply64(t2, t3, t, 16);

        e[0] = t[0];
        e[9] = t[9];
        t6 = t[0] ^ t[1];
        t7 = t6 ^ t[2];
        t4 = t7 ^ t[10];
        e[1] = t4;
        t2 = t[3] ^ t[4];
        t5 = t[11] ^ t[12];
        t3 = t2 ^ t5;
        t0 = t7 ^ t3;
        e[2] = t0;
        t1 = t6 ^ t2;
        t2 = t[5] ^ t[6];
        t8 = t1 ^ t2 ^ t[8];
        t9 = t[13] ^ t[14];
        t7 = t8 ^ t9;
        t3 = t[18] ^ t[22] ^ t[24];
        t4 = t7 ^ t3;
        e[3] = t4;
        t7 = t[7] ^ t[8] ^ t[9];
        t4 = t7 ^ t[17];
        e[8] = t4;
        t0 = t7 ^ t2;
        t6 = t[15] ^ t[16];
        t3 = t0 ^ t6;
        e[7] = t3;
        t3 = t3 ^ e[1];
        t2 = t[19] ^ t[20];
        t4 = t[25] ^ t[24];
        t5 = t[18] ^ t[23];
        t6 = t2 ^ t4;
        t0 = t6 ^ t5 ^ t3;
        e[4] = t0;
        t1 = e[2] ^ e[8];
        t6 = t6 ^ t1;
        t2 = t[21] ^ t[22];
        t0 = t6 ^ t2;
        e[5] = t0;
        t6 = t8 ^ t[0] ^ t[9] ^ t9 ^ t[21] ^ t[23] ^ t[25];
        e[6] = t6;
        MultiplyByX(e);
    }

    /// <summary>
    /// Carry-less product of a and b, each under 2^57, stored as the low 57 bits in e[g] and the
    /// rest in e[g+1]; tab[k] is k times b for 3-bit k, and a is read 3 bits at bit 0, then 9 bits
    /// at a time from 48, 39, 30, 21, 12 and 3.
    /// </summary>
    protected static void CarrylessMultiply64(ulong a, ulong b, ulong[] e, int g)
    {
        ulong[] tab = new ulong[8];
        tab[1] = b;
        tab[2] = tab[1] << 1;
        tab[3] = tab[2] ^ b;
        tab[4] = tab[2] << 1;
        tab[5] = tab[4] ^ b;
        tab[6] = tab[3] << 1;
        tab[7] = tab[6] ^ b;

        uint u = (uint)a;
        ulong t = 0UL;

        int k;

        ulong c0 = tab[u & 0x7];
        k = 48;
        do
        {
            u = (uint)(a >> k);
            ulong t0 = tab[u & 0x7]
                ^ (tab[(int)(u >> 3) & 0x7] << 3)
                ^ (tab[(int)(u >> 6) & 0x7] << 6);
            c0 ^= t0 << k;
            // C# masks the -k shift count to six bits, making it 64 - k, so the bits that
            // overflowed c0 go into t.
            t ^= t0 >> -k;
        }
        while ((k -= 9) > 0);
        // With bit 56 of b set, tab[4..7] << 6 loses bit 64; (b << 7) >> 63 turns that bit into an
        // all-ones mask, and a's bits 11, 20, 29, 38, 47 and 56, each a window's top bit, put the
        // lost terms back at bit k of t.
        t ^= ((a & 0x0100804020100800UL) & (ulong)((long)(b << 7) >> 63)) >> 8;

        e[g + 0] = c0 & 0x01FFFFFFFFFFFFFFUL;
        e[g + 1] = (c0 >> 57) ^ (t << 7);
    }

    /// <summary>
    /// Words 0-3 expand into two words each via WordConverter.aidz, and word 4, at most 27 bits
    /// wide, into one via aieb, giving the nine words ReduceProduct reads.
    /// </summary>
    protected static void SquareWide(ulong[] a, ulong[] b)
    {
        WordConverter.aidz(a[0], b, 0);
        WordConverter.aidz(a[1], b, 2);
        WordConverter.aidz(a[2], b, 4);
        WordConverter.aidz(a[3], b, 6);
        b[8] = WordConverter.aieb((uint)a[4]);
    }
}
