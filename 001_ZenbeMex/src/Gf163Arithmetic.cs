/*
 * Does arithmetic in the binary field GF(2^163) reduced by x^163 + x^7 + x^6 + x^3 + 1, as the
 * folds in Reduce show. An element is three ulongs, lowest bits first, with 35 bits used in the
 * top word, and wide values have six words. Addition is XOR. Multiplication and squaring first
 * build a six-word unreduced result, which Reduce folds back into three words. Invert, HalfTrace
 * and SquareRepeatedly chain those steps.
 */
using System;

internal static class Gf163Arithmetic
{
    /// <summary>
    /// M35 keeps the 35 live bits of word 2, since 128 + 35 = 163; M55 keeps one 55-bit limb for
    /// ImplMultiply.
    /// </summary>
    private const ulong M35 = 34359738367UL;
    private const ulong M55 = 36028797018963967UL;

    private static readonly ulong[] RootZ = new ulong[] { 13176245766935393968UL, 5270498306774195053UL, 19634136210UL };

    public static void FieldAdd(ulong[] x, ulong[] y, ulong[] z)
    {
        z[0] = x[0] ^ y[0];
        z[1] = x[1] ^ y[1];
        z[2] = x[2] ^ y[2];
    }

    public static void FieldAddAssign(ulong[] x, ulong[] y, ulong[] z)
    {
        z[0] ^= x[0] ^ y[0];
        z[1] ^= x[1] ^ y[1];
        z[2] ^= x[2] ^ y[2];
    }

    public static void FieldAddWide(ulong[] x, ulong[] y, ulong[] z)
    {
        z[0] = x[0] ^ y[0];
        z[1] = x[1] ^ y[1];
        z[2] = x[2] ^ y[2];
        z[3] = x[3] ^ y[3];
        z[4] = x[4] ^ y[4];
        z[5] = x[5] ^ y[5];
    }

    public static void AddOne(ulong[] x, ulong[] z)
    {
        z[0] = x[0] ^ 1UL;
        z[1] = x[1];
        z[2] = x[2];
    }

    public static void XorInto(ulong[] x, ulong[] z)
    {
        z[0] ^= x[0];
        z[1] ^= x[1];
        z[2] ^= x[2];
    }

    public static ulong[] FromElement(BigNumber2 value)
    {
        return ArrayOps.FromBigNumber(163, value);
    }

    public static void HalfTrace(ulong[] x, ulong[] z)
    {
        ulong[] tt = ElementArrays.CreateWide();
        ElementArrays.Copy(x, z);
        // Each of the 81 rounds squares z twice and adds x, so z ends as the sum of x^(4^j) for j
        // = 0 to 81.
        for (int i = 1; i < 163; i += 2)
        {
            ImplSquare(z, tt);
            Reduce(tt, z);
            ImplSquare(z, tt);
            Reduce(tt, z);
            XorInto(x, z);
        }
    }

    public static void Invert(ulong[] x, ulong[] z)
    {
        if (ElementArrays.IsZero(x))
        {
            throw new InvalidOperationException();
        }

        ulong[] t0 = ElementArrays.Create();
        ulong[] t1 = ElementArrays.Create();

        // Computes x^(2^163 - 2), which is the inverse of a nonzero x. After the blocks below, t0
        // holds x to the powers 2(2^3 - 1), 2(2^9 - 1), 2(2^27 - 1) and 2(2^81 - 1), and the last
        // step gives 2(2^162 - 1). Multiply(t0, t1, t0) works because the product is built in a
        // temporary before t0 is written.
        Square(x, t0);

        SquareRepeatedly(t0, 1, t1);
        Multiply(t0, t1, t0);
        SquareRepeatedly(t1, 1, t1);
        Multiply(t0, t1, t0);

        SquareRepeatedly(t0, 3, t1);
        Multiply(t0, t1, t0);
        SquareRepeatedly(t1, 3, t1);
        Multiply(t0, t1, t0);

        SquareRepeatedly(t0, 9, t1);
        Multiply(t0, t1, t0);
        SquareRepeatedly(t1, 9, t1);
        Multiply(t0, t1, t0);

        SquareRepeatedly(t0, 27, t1);
        Multiply(t0, t1, t0);
        SquareRepeatedly(t1, 27, t1);
        Multiply(t0, t1, t0);

        SquareRepeatedly(t0, 81, t1);
        Multiply(t0, t1, z);
    }

    public static void Multiply(ulong[] x, ulong[] y, ulong[] z)
    {
        // The buffer has eight words, not six, because ImplMultiply first uses it as ImplMulWord's
        // eight-entry table, and the new array supplies the zero entry at index 0.
        ulong[] tt = new ulong[8];
        ImplMultiply(x, y, tt);
        Reduce(tt, z);
    }

    public static void MultiplyAndAccumulate(ulong[] x, ulong[] y, ulong[] zz)
    {
        ulong[] tt = new ulong[8];
        ImplMultiply(x, y, tt);
        FieldAddWide(zz, tt, zz);
    }

    public static void MultiplyInto(ulong[] x, ulong[] y, ulong[] zz)
    {
        ImplMultiply(x, y, zz);
    }

    public static void Reduce(ulong[] xx, ulong[] z)
    {
        ulong x0 = xx[0];
        ulong x1 = xx[1];
        ulong x2 = xx[2];
        ulong x3 = xx[3];
        ulong x4 = xx[4];
        ulong x5 = xx[5];

        // Word 5 starts at bit 320, and 320 - 163 = 157 = 128 + 29. By x^163 = x^7 + x^6 + x^3 + 1
        // it therefore lands in word 2 at shifts 29, 32, 35 and 36, spilling into word 3. Words 5,
        // 4 and 3 are folded in that order because each fold changes the word below it.
        x2 ^= (x5 << 29) ^ (x5 << 32) ^ (x5 << 35) ^ (x5 << 36);
        x3 ^= (x5 >> 35) ^ (x5 >> 32) ^ (x5 >> 29) ^ (x5 >> 28);

        x1 ^= (x4 << 29) ^ (x4 << 32) ^ (x4 << 35) ^ (x4 << 36);
        x2 ^= (x4 >> 35) ^ (x4 >> 32) ^ (x4 >> 29) ^ (x4 >> 28);

        x0 ^= (x3 << 29) ^ (x3 << 32) ^ (x3 << 35) ^ (x3 << 36);
        x1 ^= (x3 >> 35) ^ (x3 >> 32) ^ (x3 >> 29) ^ (x3 >> 28);

        // Bits 163 and up left in word 2 are added back at bit 0 with shifts 0, 3, 6 and 7, then
        // cleared by M35.
        ulong t = x2 >> 35;
        z[0] = x0 ^ t ^ (t << 3) ^ (t << 6) ^ (t << 7);
        z[1] = x1;
        z[2] = x2 & M35;
    }

    public static void ReduceStep(ulong[] z, int zOff)
    {
        ulong z2 = z[zOff + 2];
        ulong t = z2 >> 35;
        z[zOff] ^= t ^ (t << 3) ^ (t << 6) ^ (t << 7);
        z[zOff + 2] = z2 & M35;
    }

    public static void Expand(ulong[] x, ulong[] z)
    {
        ulong[] odd = ElementArrays.Create();

        ulong even0;
        odd[0] = BitInterleave.JoinInterleaved(x[0], x[1], out even0);
        ulong even1;
        odd[1] = BitInterleave.CompactUlongPair(x[2], out even1);

        Multiply(odd, RootZ, z);

        z[0] ^= even0;
        z[1] ^= even1;
    }

    public static void Square(ulong[] x, ulong[] z)
    {
        ulong[] tt = ElementArrays.CreateWide();
        ImplSquare(x, tt);
        Reduce(tt, z);
    }

    public static void SquareMultiply(ulong[] x, ulong[] zz)
    {
        ulong[] tt = ArrayCopier.CreateWide();
        ImplSquare(x, tt);
        FieldAddWide(zz, tt, zz);
    }

    public static void Spread(ulong[] x, ulong[] zz)
    {
        ImplSquare(x, zz);
    }

    public static void SquareRepeatedly(ulong[] x, int count, ulong[] z)
    {
        ulong[] tt = ElementArrays.CreateWide();
        ImplSquare(x, tt);
        Reduce(tt, z);

        // One squaring always happens, so a count of 0 or less acts like 1.
        while (--count > 0)
        {
            ImplSquare(z, tt);
            Reduce(tt, z);
        }
    }

    public static uint GetTraceBit(ulong[] x)
    {
        // Only bit 0 and bit 157 (bit 29 of word 2) affect the result.
        return (uint)(x[0] ^ (x[2] >> 29)) & 1U;
    }

    private static void ImplCompact(ulong[] zz)
    {
        ulong z0 = zz[0];
        ulong z1 = zz[1];
        ulong z2 = zz[2];
        ulong z3 = zz[3];
        ulong z4 = zz[4];
        ulong z5 = zz[5];
        zz[0] = z0 ^ (z1 << 55);
        zz[1] = (z1 >> 9) ^ (z2 << 46);
        zz[2] = (z2 >> 18) ^ (z3 << 37);
        zz[3] = (z3 >> 27) ^ (z4 << 28);
        zz[4] = (z4 >> 36) ^ (z5 << 19);
        zz[5] = z5 >> 45;
    }

    private static void ImplMultiply(ulong[] x, ulong[] y, ulong[] zz)
    {
        ulong f0 = x[0];
        ulong f1 = x[1];
        ulong f2 = x[2];
        // Each operand is repacked into three limbs of 55, 55 and 53 bits, so a limb product fits
        // in two words.
        f2 = (f1 >> 46) ^ (f2 << 18);
        f1 = ((f0 >> 55) ^ (f1 << 9)) & M55;
        f0 &= M55;

        ulong g0 = y[0];
        ulong g1 = y[1];
        ulong g2 = y[2];
        g2 = (g1 >> 46) ^ (g2 << 18);
        g1 = ((g0 >> 55) ^ (g1 << 9)) & M55;
        g0 &= M55;

        ulong[] u = zz;
        ulong[] h = new ulong[10];

        // This is Toom-3 over GF(2): the products at 0, infinity, 1, x and x + 1 go into h at
        // offsets 0, 2, 4, 6 and 8.
        ImplMulWord(u, f0, g0, h, 0);
        ImplMulWord(u, f2, g2, h, 2);

        ulong t0 = f0 ^ f1 ^ f2;
        ulong t1 = g0 ^ g1 ^ g2;

        ImplMulWord(u, t0, t1, h, 4);

        ulong r0 = (f1 << 1) ^ (f2 << 2);
        ulong r1 = (g1 << 1) ^ (g2 << 2);

        ImplMulWord(u, f0 ^ r0, g0 ^ r1, h, 6);
        ImplMulWord(u, t0 ^ r0, t1 ^ r1, h, 8);

        ulong t6 = h[6] ^ h[8];
        ulong t7 = h[7] ^ h[9];

        ulong v0 = (t6 << 1) ^ h[6];
        ulong v1 = t6 ^ (t7 << 1) ^ h[7];
        ulong v2 = t7;

        ulong u0 = h[0];
        ulong u1 = h[1] ^ h[0] ^ h[4];
        ulong u2 = h[1] ^ h[5];

        ulong w0 = u0 ^ v0 ^ (h[2] << 4) ^ (h[2] << 1);
        ulong w1 = u1 ^ v1 ^ (h[3] << 4) ^ (h[3] << 1);
        ulong w2 = u2 ^ v2;

        w1 ^= w0 >> 55;
        w0 &= M55;
        w2 ^= w1 >> 55;
        w1 &= M55;

        // Shifting right divides by x, and the prefix XORs below divide by 1 + x, passing each
        // limb's parity on to the next limb.
        w0 = (w0 >> 1) ^ ((w1 & 1UL) << 54);
        w1 = (w1 >> 1) ^ ((w2 & 1UL) << 54);
        w2 >>= 1;

        w0 ^= w0 << 1;
        w0 ^= w0 << 2;
        w0 ^= w0 << 4;
        w0 ^= w0 << 8;
        w0 ^= w0 << 16;
        w0 ^= w0 << 32;
        w0 &= M55;

        w1 ^= w0 >> 54;
        w1 ^= w1 << 1;
        w1 ^= w1 << 2;
        w1 ^= w1 << 4;
        w1 ^= w1 << 8;
        w1 ^= w1 << 16;
        w1 ^= w1 << 32;
        w1 &= M55;

        w2 ^= w1 >> 54;
        w2 ^= w2 << 1;
        w2 ^= w2 << 2;
        w2 ^= w2 << 4;
        w2 ^= w2 << 8;
        w2 ^= w2 << 16;
        w2 ^= w2 << 32;

        zz[0] = u0;
        zz[1] = u1 ^ w0 ^ h[2];
        zz[2] = u2 ^ w1 ^ w0 ^ h[3];
        zz[3] = w2 ^ w1;
        zz[4] = w2 ^ h[2];
        zz[5] = h[3];

        // The limbs sit 55 bits apart, at bits 0, 55, 110, 165, 220 and 275, and ImplCompact packs
        // them into contiguous words.
        ImplCompact(zz);
    }

    private static void ImplMulWord(ulong[] u, ulong x, ulong y, ulong[] z, int zOff)
    {
        // u[1..7] become y times 0 to 7 without carries; u[0] is read as the zero multiple but is
        // not written here.
        u[1] = y;
        u[2] = u[1] << 1;
        u[3] = u[2] ^ y;
        u[4] = u[2] << 1;
        u[5] = u[4] ^ y;
        u[6] = u[3] << 1;
        u[7] = u[6] ^ y;

        uint j = (uint)x;
        ulong high = 0UL;
        ulong low = u[j & 3];
        // Bits 0 and 1 are taken first, then nine bits at a time at k = 47, 38, 29, 20, 11 and 2.
        // A ulong shift count is masked to six bits, so g >> -k shifts by 64 - k and keeps the
        // bits that g << k drops.
        int k = 47;
        do
        {
            j = (uint)(x >> k);
            ulong g = u[j & 7] ^ (u[(j >> 3) & 7] << 3) ^ (u[(j >> 6) & 7] << 6);
            low ^= g << k;
            high ^= g >> -k;
        }
        while ((k -= 9) > 0);

        z[zOff] = low & M55;
        z[zOff + 1] = (low >> 55) ^ (high << 9);
    }

    private static void ImplSquare(ulong[] x, ulong[] zz)
    {
        BitInterleave.SpreadWordsInto(x, 0, 3, zz, 0);
    }
}
