/*
 * Does arithmetic on 233-bit binary polynomials, stored as four 64-bit words (the top word holds
 * 41 bits), with eight-word "wide" buffers for unreduced products and spreads. Reduce folds a wide
 * value back to four words modulo x^233 + x^74 + 1. MultiplyReduced, Square and Invert are all
 * built on this fold. Multiplication splits each operand into 59-bit limbs, multiplies them
 * carry-lessly and repacks the result. Addition is XOR.
 */
using System;

internal static class Gf233Math
{
    public static void Add(ulong[] x, ulong[] y, ulong[] z)
    {
        z[0] = x[0] ^ y[0];
        z[1] = x[1] ^ y[1];
        z[2] = x[2] ^ y[2];
        z[3] = x[3] ^ y[3];
    }
    public static void AddAssign(ulong[] x, ulong[] y, ulong[] z)
    {
        z[0] ^= x[0] ^ y[0];
        z[1] ^= x[1] ^ y[1];
        z[2] ^= x[2] ^ y[2];
        z[3] ^= x[3] ^ y[3];
    }
    public static void AddWide(ulong[] xx, ulong[] yy, ulong[] zz)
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
    /// <summary>
    /// Adding 1 only flips bit 0, since addition is XOR.
    /// </summary>
    public static void AddOne(ulong[] x, ulong[] z)
    {
        z[0] = x[0] ^ 1UL;
        z[1] = x[1];
        z[2] = x[2];
        z[3] = x[3];
    }
    public static void AddInPlace(ulong[] x, ulong[] z)
    {
        z[0] ^= x[0];
        z[1] ^= x[1];
        z[2] ^= x[2];
        z[3] ^= x[3];
    }
    public static ulong[] ReadElement(BigNumber2 value)
    {
        return ArrayOps.FromBigNumber(233, value);
    }
    /// <summary>
    /// Starting from x, each pass squares twice and then adds x again. The 116 passes give 117
    /// terms: x, x^4, x^16 and so on.
    /// </summary>
    public static void HalfTrace(ulong[] x, ulong[] z)
    {
        ulong[] wide = ArrayCopier.CreateWide();
        ArrayCopier.Copy(x, z);
        for (int i = 1; i < 233; i += 2)
        {
            SpreadWide(z, wide);
            Reduce(wide, z);
            SpreadWide(z, wide);
            Reduce(wide, z);
            AddInPlace(x, z);
        }
    }
    /// <summary>
    /// A zero input has no inverse, so it throws InvalidOperationException.
    /// </summary>
    public static void Invert(ulong[] x, ulong[] z)
    {
        if (ArrayCopier.IsZero(x))
        {
            throw new InvalidOperationException();
        }
        ulong[] t0 = ArrayCopier.Create();
        ulong[] t1 = ArrayCopier.Create();
        // This addition chain raises x to the power 2^233-2. The running exponents are 2^k-1 for k
        // = 2, 3, 6, 7, 14, 28, 29, 58, 116 and 232, and a final squaring gives 2^233-2. Each
        // 2^a-1 is shifted left by b squarings and multiplied by 2^b-1 to give 2^(a+b)-1.
        Square(x, t0);
        MultiplyReduced(t0, x, t0);
        Square(t0, t0);
        MultiplyReduced(t0, x, t0);
        SquareRepeated(t0, 3, t1);
        MultiplyReduced(t1, t0, t1);
        Square(t1, t1);
        MultiplyReduced(t1, x, t1);
        SquareRepeated(t1, 7, t0);
        MultiplyReduced(t0, t1, t0);
        SquareRepeated(t0, 14, t1);
        MultiplyReduced(t1, t0, t1);
        Square(t1, t1);
        MultiplyReduced(t1, x, t1);
        SquareRepeated(t1, 29, t0);
        MultiplyReduced(t0, t1, t0);
        SquareRepeated(t0, 58, t1);
        MultiplyReduced(t1, t0, t1);
        SquareRepeated(t1, 116, t0);
        MultiplyReduced(t0, t1, t0);
        Square(t0, z);
    }
    /// <summary>
    /// The product goes into a separate wide buffer before reducing, so z may be the same array as
    /// x or y, as Invert relies on.
    /// </summary>
    public static void MultiplyReduced(ulong[] x, ulong[] y, ulong[] z)
    {
        ulong[] tt = ArrayCopier.CreateWide();
        MultiplyWide(x, y, tt);
        Reduce(tt, z);
    }
    /// <summary>
    /// The product is XORed into the eight-word accumulator zz, which is left unreduced.
    /// </summary>
    public static void MultiplyAdd(ulong[] x, ulong[] y, ulong[] zz)
    {
        ulong[] tt = ArrayCopier.CreateWide();
        MultiplyWide(x, y, tt);
        AddWide(zz, tt, zz);
    }
    public static void MultiplyInto(ulong[] x, ulong[] y, ulong[] zz)
    {
        // MultiplyWide XORs into its target, so zz must start at zero.
        Array.Clear(zz, 0, 8);
        MultiplyWide(x, y, zz);
    }
    /// <summary>
    /// Each word from 7 down to 4 sits at bit 64k. That equals x^(64k-233)·(x^74+1), so the word is
    /// folded into bits 23 and 97 lower, as the shifts 23 and 33 with their complements 41 and 31
    /// show. Words are folded from high to low, because folding word 7 changes word 5, and word 5
    /// must be folded after that.
    /// </summary>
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
        x3 ^= (x7 << 23);
        x4 ^= (x7 >> 41) ^ (x7 << 33);
        x5 ^= (x7 >> 31);

        x2 ^= (x6 << 23);
        x3 ^= (x6 >> 41) ^ (x6 << 33);
        x4 ^= (x6 >> 31);

        x1 ^= (x5 << 23);
        x2 ^= (x5 >> 41) ^ (x5 << 33);
        x3 ^= (x5 >> 31);

        x0 ^= (x4 << 23);
        x1 ^= (x4 >> 41) ^ (x4 << 33);
        x2 ^= (x4 >> 31);

        // Bits 233 to 255 are left in word 3. They fold into bit 0 and bit 74, which is word 1
        // shifted by 10, and the 41-bit mask then clears them.
        ulong t = x3 >> 41;

        z[0] = x0 ^ t;
        z[1] = x1 ^ (t << 10);
        z[2] = x2;
        z[3] = x3 & 0x1FFFFFFFFFFUL;
    }
    /// <summary>
    /// Folds only the bits at 233 and above of the four-word element at offset, in place.
    /// </summary>
    public static void ShiftReduce(ulong[] zz, int offset)
    {
        ulong z3 = zz[offset + 3];
        ulong t = z3 >> 41;
        zz[offset] ^= t;
        zz[offset + 1] ^= (t << 10);
        zz[offset + 3] = z3 & 0x1FFFFFFFFFFUL;
    }
    public static void ReduceWide(ulong[] x, ulong[] z)
    {
        ulong u0, u1;
        u0 = BitInterleave.JoinInterleaved(x[0], x[1], out ulong e0);
        ulong e1;
        u1 = BitInterleave.JoinInterleaved(x[2], x[3], out e1);
        // The u words from BitInterleave.JoinInterleaved are combined with a copy shifted by 37
        // bits into a three-word value u0..u2.
        ulong u2 = u1 >> 27;
        u1 ^= (u0 >> 27) | (u1 << 37);
        u0 ^= (u0 << 37);
        ulong[] tt = ArrayCopier.CreateWide();
        int[] shifts = { 32, 117, 191 };
        for (int i = 0; i < shifts.Length; ++i)
        {
            // Each shift is split into a word index and a bit offset: 117 gives word 1 and bit 53.
            // The right shift by -bits acts as a shift by 64-bits, which is 11 here. None of the
            // offsets is 0, so that shift stays in range.
            int word = shifts[i] >> 6;
            int bits = shifts[i] & 0x3F;
            tt[word] ^= u0 << bits;
            tt[word + 1] ^= (u1 << bits) | (u0 >> -bits);
            tt[word + 2] ^= (u2 << bits) | (u1 >> -bits);
            tt[word + 3] ^= u2 >> -bits;
        }
        // After the fold, the e words from the split are added into the low two words.
        Reduce(tt, z);
        z[0] ^= e0;
        z[1] ^= e1;
    }
    /// <summary>
    /// The input is spread into a wide buffer and then reduced. Invert uses this as its squaring
    /// step.
    /// </summary>
    public static void Square(ulong[] x, ulong[] z)
    {
        ulong[] tt = ArrayCopier.CreateWide();
        SpreadWide(x, tt);
        Reduce(tt, z);
    }
    /// <summary>
    /// The spread value is added to zz without reducing.
    /// </summary>
    public static void SquareAccumulate(ulong[] x, ulong[] zz)
    {
        ulong[] tt = ArrayCopier.CreateWide();
        SpreadWide(x, tt);
        AddWide(zz, tt, zz);
    }
    public static void SpreadInto(ulong[] x, ulong[] zz)
    {
        SpreadWide(x, zz);
    }
    /// <summary>
    /// Even when n is 0 or below, one squaring is still done, because the loop test comes after the
    /// first pass.
    /// </summary>
    public static void SquareRepeated(ulong[] x, int n, ulong[] z)
    {
        ulong[] tt = ArrayCopier.CreateWide();
        SpreadWide(x, tt);
        Reduce(tt, z);
        while (--n > 0)
        {
            SpreadWide(z, tt);
            Reduce(tt, z);
        }
    }
    /// <summary>
    /// The result is bit 0 XOR bit 159; bit 159 is bit 31 of word 2.
    /// </summary>
    public static uint TraceBit(ulong[] x)
    {
        return ((uint)(x[0] ^ (x[2] >> 31))) & 1U;
    }
    /// <summary>
    /// Repacks products that are laid out on 59-bit limbs into 64-bit words. Limb k starts at bit
    /// 59k; limb 7, for example, starts at 413, which is word 6 bit 29.
    /// </summary>
    private static void CompactWide(ulong[] zz)
    {
        ulong z0 = zz[0], z1 = zz[1], z2 = zz[2], z3 = zz[3], z4 = zz[4], z5 = zz[5], z6 = zz[6], z7 = zz[7];
        zz[0] = z0 ^ (z1 << 59);
        zz[1] = (z1 >> 5) ^ (z2 << 54);
        zz[2] = (z2 >> 10) ^ (z3 << 49);
        zz[3] = (z3 >> 15) ^ (z4 << 44);
        zz[4] = (z4 >> 20) ^ (z5 << 39);
        zz[5] = (z5 >> 25) ^ (z6 << 34);
        zz[6] = (z6 >> 30) ^ (z7 << 29);
        zz[7] = (z7 >> 35);
    }
    /// <summary>
    /// Splits an element into four limbs: three of 59 bits, and a top limb holding bits 177 to 232.
    /// </summary>
    private static void ExpandElement(ulong[] x, ulong[] z)
    {
        ulong x0 = x[0], x1 = x[1], x2 = x[2], x3 = x[3];
        z[0] = x0 & 0x07FFFFFFFFFFFFFFUL;
        z[1] = ((x0 >> 59) ^ (x1 <<  5)) & 0x07FFFFFFFFFFFFFFUL;
        z[2] = ((x1 >> 54) ^ (x2 << 10)) & 0x07FFFFFFFFFFFFFFUL;
        z[3] = (x2 >> 49) ^ (x3 << 15);
    }
    /// <summary>
    /// Karatsuba-style multiplication over 59-bit limbs, where subtraction is XOR. It does the four
    /// diagonal limb products, then the sums of limb pairs (0,1) and (2,3), then the sums of the
    /// halves. That is nine word multiplies in all. zz must start at zero.
    /// </summary>
    private static void MultiplyWide(ulong[] x, ulong[] y, ulong[] zz)
    {
        ulong[] u = new ulong[4], v = new ulong[4];
        ExpandElement(x, u);
        ExpandElement(y, v);
        // The new array keeps table[0] at zero, which MultiplyWordAccumulate uses for zero windows
        // but never writes.
        ulong[] table = new ulong[8];
        MultiplyWordAccumulate(table, u[0], v[0], zz, 0);
        MultiplyWordAccumulate(table, u[1], v[1], zz, 1);
        MultiplyWordAccumulate(table, u[2], v[2], zz, 2);
        MultiplyWordAccumulate(table, u[3], v[3], zz, 3);

        for (int i = 5; i > 0; --i)
        {
            zz[i] ^= zz[i - 1];
        }
        MultiplyWordAccumulate(table, u[0] ^ u[1], v[0] ^ v[1], zz, 1);
        MultiplyWordAccumulate(table, u[2] ^ u[3], v[2] ^ v[3], zz, 3);

        for (int i = 7; i > 1; --i)
        {
            zz[i] ^= zz[i - 2];
        }

        ulong u0 = u[0] ^ u[2], u1 = u[1] ^ u[3], v0 = v[0] ^ v[2], v1 = v[1] ^ v[3];
        MultiplyWordAccumulate(table, u0 ^ u1, v0 ^ v1, zz, 3);

        ulong[] w = new ulong[3];
        MultiplyWordAccumulate(table, u0, v0, w, 0);
        MultiplyWordAccumulate(table, u1, v1, w, 1);

        ulong w0 = w[0], w1 = w[1], w2 = w[2];
        zz[2] ^= w0;
        zz[3] ^= w0 ^ w1;
        zz[4] ^= w2 ^ w1;
        zz[5] ^= w2;
        CompactWide(zz);
    }
    /// <summary>
    /// Carry-less product of two limbs of up to 59 bits each. table[k] holds k·y for k from 0 to 7,
    /// and each 6-bit window of x uses two 3-bit lookups. The first window covers bits 0 to 5. The
    /// loop covers shifts 54 down to 6, giving ten windows for 60 bits.
    /// </summary>
    private static void MultiplyWordAccumulate(ulong[] table, ulong x, ulong y, ulong[] z, int offset)
    {
        table[1] = y;
        table[2] = table[1] << 1;
        table[3] = table[2] ^ y;
        table[4] = table[2] << 1;
        table[5] = table[4] ^ y;
        table[6] = table[3] << 1;
        table[7] = table[6] ^ y;

        uint bits = (uint)x;
        ulong high = 0UL, low = table[bits & 7] ^ (table[(bits >> 3) & 7] << 3);
        int shift = 54;
        do
        {
            bits = (uint)(x >> shift);
            ulong product = table[bits & 7] ^ (table[(bits >> 3) & 7] << 3);
            low ^= product << shift;
            // Bits pushed past 64 by the shift go into high: at shift 54 they are the product
            // shifted right by 10.
            high ^= product >> -shift;
        }
        while ((shift -= 6) > 0);

        // The roughly 118-bit result is split into a 59-bit limb at offset and the remainder at
        // offset+1.
        z[offset] ^= low & 0x07FFFFFFFFFFFFFFUL;
        z[offset + 1] ^= (low >> 59) ^ (high << 5);
    }
    private static void SpreadWide(ulong[] x, ulong[] zz)
    {
        BitInterleave.SpreadWordsInto(x, 0, 4, zz, 0);
    }
}
