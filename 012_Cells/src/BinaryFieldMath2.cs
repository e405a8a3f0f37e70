/*
 * Implements arithmetic on binary-field elements of degree below 131. Each element is held as
 * three 64-bit words, with only the low 3 bits of the top word in use, and is reduced modulo x^131
 * + x^8 + x^3 + x^2 + 1. Multiplication and squaring first build an unreduced five-word result and
 * then fold it back to three words with ReduceFieldElement, so the XOR-accumulating variants let
 * callers sum several products and reduce once. Inversion, repeated squaring and the z^4 + x chain
 * are all built from these square and multiply steps, and addition is plain XOR.
 */
using System;

internal sealed class BinaryFieldMath2
{
    /// <summary>
    /// Mask for one 44-bit limb; three limbs (132 bits) cover a 131-bit element in
    /// CarrylessMultiply.
    /// </summary>
    private const ulong M44 = 0x00000FFFFFFFFFFFUL;

    private static readonly ulong[] SquareRootFactor;

    /// <summary>
    /// Field addition is a word-by-word XOR. z may be the same array as x or y, because each word
    /// is read before it is written.
    /// </summary>
    public static void XorTriple(ulong[] x, ulong[] y, ulong[] z) {
        z[0] = x[0] ^ y[0];
        z[1] = x[1] ^ y[1];
        z[2] = x[2] ^ y[2];
    }

    /// <summary>
    /// The same addition over five words, used to accumulate unreduced products into a product
    /// buffer.
    /// </summary>
    public static void XorQuint(ulong[] x, ulong[] y, ulong[] z) {
        z[0] = x[0] ^ y[0];
        z[1] = x[1] ^ y[1];
        z[2] = x[2] ^ y[2];
        z[3] = x[3] ^ y[3];
        z[4] = x[4] ^ y[4];
    }

    /// <summary>
    /// Adds the field element 1 by flipping bit 0, so the result is x + 1, not the constant one.
    /// </summary>
    public static void SetOne(ulong[] x, ulong[] z)
    {
        z[0] = x[0] ^ 1UL;
        z[1] = x[1];
        z[2] = x[2];
    }

    private static void AddTo(ulong[] x, ulong[] z) {
        z[0] ^= x[0];
        z[1] ^= x[1];
        z[2] ^= x[2];
    }

    public static ulong[] Decode(BigNumber2 x) {
        return ShiftOps.yps(131, x);
    }

    /// <summary>
    /// Starting from z as seeded by ArrayOps3.qjf(x, z), each of the 65 passes (i = 1, 3, ..., 129)
    /// replaces z with z^4 + x. In Horner form this gives x + x^4 + x^16 + ... + x^(4^65).
    /// </summary>
    public static void ChainedSquareMultiply(ulong[] x, ulong[] z) {
        ulong[] tt = ShiftOps.yps(5);
        ArrayOps3.qjf(x, z);
        for (int i = 1; i < 131; i += 2) {
            SquareElements(z, tt);
            ReduceFieldElement(tt, z);
            SquareElements(z, tt);
            ReduceFieldElement(tt, z);
            AddTo(x, z);
        }
    }

    /// <summary>
    /// Computes x^(2^131 - 2), which equals the inverse of a nonzero x, through an addition chain
    /// on exponents of the form 2^k - 1.
    /// </summary>
    public static void Invert(ulong[] x, ulong[] z) {
        if (ArrayOps3.qjg(x)) {
            throw new InvalidOperationException();
        }
        ulong[] t0 = ArrayOps3.qjh();
        ulong[] t1 = ArrayOps3.qjh();
        // t0 = x^3, whose exponent is 2^2 - 1. Each square-then-multiply pair below doubles k: 2
        // squarings reach 2^4 - 1, then come 2^8 - 1, 2^16 - 1, 2^32 - 1, and finally 2^64 - 1 in
        // t1.
        SquareElement(x, t0);
        MultiplyElements(t0, x, t0);
        SquareRepeatedly(t0, 2, t1);
        MultiplyElements(t1, t0, t1);
        SquareRepeatedly(t1, 4, t0);
        MultiplyElements(t0, t1, t0);
        SquareRepeatedly(t0, 8, t1);
        MultiplyElements(t1, t0, t1);
        SquareRepeatedly(t1, 16, t0);
        MultiplyElements(t0, t1, t0);
        SquareRepeatedly(t0, 32, t1);
        MultiplyElements(t1, t0, t1);
        // One more squaring and a multiply by x reach 2^65 - 1. Then 65 squarings and a multiply
        // by t1 give 2^130 - 1, and the final squaring into z gives 2^131 - 2.
        SquareElement(t1, t1);
        MultiplyElements(t1, x, t1);
        SquareRepeatedly(t1, 65, t0);
        MultiplyElements(t0, t1, t0);
        SquareElement(t0, z);
    }

    /*
     * z = x * y
     */
    public static void MultiplyElements(ulong[] x, ulong[] y, ulong[] z) {
        // CarrylessMultiply writes six words into tt before the fold to three words.
        ulong[] tt = ArrayOps3.qji();
        CarrylessMultiply(x, y, tt);
        ReduceFieldElement(tt, z);
    }

    /// <summary>
    /// Leaves the product unreduced and XORs it into the five-word accumulator z, so several
    /// products can be summed before a single ReduceFieldElement call.
    /// </summary>
    public static void MultiplyThenXor(ulong[] x, ulong[] y, ulong[] z) {
        ulong[] tt = ArrayOps3.qji();
        CarrylessMultiply(x, y, tt);
        XorQuint(z, tt, z);
    }

    /// <summary>
    /// Words 4 and then 3 are folded into lower words using x^131 = x^8 + x^3 + x^2 + 1, shifted to
    /// each word's position. The shifts by 61 and 63, together with their spill-overs &gt;&gt; 3
    /// and &gt;&gt; 1, split each folded term across two words.
    /// </summary>
    public static void ReduceFieldElement(ulong[] xx, ulong[] z)
    {
        ulong x0 = xx[0], x1 = xx[1], x2 = xx[2], x3 = xx[3], x4 = xx[4];
        x1 ^= (x4 << 61) ^ (x4 << 63);
        x2 ^= (x4 >> 3) ^ (x4 >> 1) ^ x4 ^ (x4 << 5);
        x3 ^= (x4 >> 59);
        x0 ^= (x3 << 61) ^ (x3 << 63);
        x1 ^= (x3 >> 3) ^ (x3 >> 1) ^ x3 ^ (x3 << 5);
        x2 ^= (x3 >> 59);
        // t holds bits 131 and up of word 2. For example, xx = {0, 0, 8, 0, 0} (just x^131) gives
        // t = 1 and z = {0x10D, 0, 0}, which is x^8 + x^3 + x^2 + 1.
        ulong t = x2 >> 3;
        z[0] = x0 ^ t ^ (t << 2) ^ (t << 3) ^ (t << 8);
        // The t << 8 term overflows word 0, so its top 8 bits go into word 1.
        z[1] = x1 ^ (t >> 56);
        z[2] = x2 & 7UL;
    }

    /// <summary>
    /// Performs the same final fold in place on the three words at zOff, for a value that already
    /// fits in three words.
    /// </summary>
    public static void FoldHighBits(ulong[] z, int zOff) {
        ulong z2 = z[zOff + 2];
        ulong t = z2 >> 3;
        z[zOff] ^= t ^ (t << 2) ^ (t << 3) ^ (t << 8);
        z[zOff + 1] ^= t >> 56;
        z[zOff + 2] = z2 & 7UL;
    }

    /// <summary>
    /// Splits the words returned by WordConverter.aiea into low 32-bit halves, kept as e0 and e1,
    /// and high halves, collected in odd. The result is odd times SquareRootFactor plus the low
    /// halves.
    /// </summary>
    public static void ProcessBlockWithModulus(ulong[] x, ulong[] z) {
        ulong[] odd = ArrayOps3.qjh();
        ulong u0 = WordConverter.aiea(x[0]);
        ulong u1 = WordConverter.aiea(x[1]);
        ulong e0 = (u0 & 0xFFFFFFFFUL) | (u1 << 32);
        odd[0] = (u0 >> 32) | (u1 & 0xFFFFFFFF00000000UL);
        u0 = WordConverter.aiea(x[2]);
        ulong e1 = u0 & 0xFFFFFFFFUL;
        odd[1] = u0 >> 32;
        MultiplyElements(odd, SquareRootFactor, z);
        z[0] ^= e0;
        z[1] ^= e1;
    }

    public static void SquareElement(ulong[] x, ulong[] z) {
        ulong[] tt = ShiftOps.yps(5);
        SquareElements(x, tt);
        ReduceFieldElement(tt, z);
    }

    /// <summary>
    /// XORs the unreduced square of x into the five-word accumulator z and leaves reduction to the
    /// caller.
    /// </summary>
    public static void SquareAndMultiply(ulong[] x, ulong[] z) {
        ulong[] tt = ShiftOps.yps(5);
        SquareElements(x, tt);
        XorQuint(z, tt, z);
    }

    /// <summary>
    /// n counts squarings. Because the first squaring runs before the loop, n = 2 gives two
    /// squarings and n &lt;= 0 still gives one.
    /// </summary>
    public static void SquareRepeatedly(ulong[] x, int n, ulong[] z) {
        ulong[] tt = ShiftOps.yps(5);
        SquareElements(x, tt);
        ReduceFieldElement(tt, z);
        while (--n > 0) {
            SquareElements(z, tt);
            ReduceFieldElement(tt, z);
        }
    }

    /// <summary>
    /// Returns the XOR of bits 0, 123 and 129 of x; for example, x = 1 gives 1.
    /// </summary>
    public static uint ComputeTraceBit(ulong[] x) {
        return (uint)(x[0] ^ (x[1] >> 59) ^ (x[2] >> 1)) & 1U;
    }

    /// <summary>
    /// Repacks six 44-bit-aligned limbs, where limb k starts at bit 44k, into ordinary 64-bit
    /// words. For example, limb 2 starts at bit 88, so it enters word 1 shifted left by 24 and word
    /// 2 shifted right by 40.
    /// </summary>
    protected static void ReduceWideProduct(ulong[] zz) {
        ulong z0 = zz[0], z1 = zz[1], z2 = zz[2], z3 = zz[3], z4 = zz[4], z5 = zz[5];
        zz[0] = z0 ^ (z1 << 44);
        zz[1] = (z1 >> 20) ^ (z2 << 24);
        zz[2] = (z2 >> 40) ^ (z3 << 4) ^ (z4 << 48);
        zz[3] = (z3 >> 60) ^ (z5 << 28) ^ (z4 >> 16);
        zz[4] = z5 >> 36;
        zz[5] = 0UL;
    }

    /// <summary>
    /// Multiplies using five limb products instead of nine. Both three-limb polynomials are
    /// evaluated at 0, infinity, 1, x and x + 1, and the product is then interpolated.
    /// </summary>
    protected static void CarrylessMultiply(ulong[] x, ulong[] y, ulong[] zz) {
        ulong f0 = x[0], f1 = x[1], f2 = x[2];
        f2 = ((f1 >> 24) ^ (f2 << 40)) & M44;
        f1 = ((f0 >> 44) ^ (f1 << 20)) & M44;
        f0 &= M44;

        ulong g0 = y[0], g1 = y[1], g2 = y[2];
        g2 = ((g1 >> 24) ^ (g2 << 40)) & M44;
        g1 = ((g0 >> 44) ^ (g1 << 20)) & M44;
        g0 &= M44;

        ulong[] u = new ulong[10];
        CarrylessMultiplyChunk(f0, g0, u, 0);
        CarrylessMultiplyChunk(f2, g2, u, 2);

        // t0 and t1 are the limb sums, i.e. the values at 1. Adding t2 and t3 gives the values at
        // x, and t0 ^ t2 gives the value at x + 1 because (1 + x)^2 = 1 + x^2 over GF(2).
        ulong t0 = f0 ^ f1 ^ f2;
        ulong t1 = g0 ^ g1 ^ g2;
        CarrylessMultiplyChunk(t0, t1, u, 4);

        ulong t2 = (f1 << 1) ^ (f2 << 2);
        ulong t3 = (g1 << 1) ^ (g2 << 2);
        CarrylessMultiplyChunk(f0 ^ t2, g0 ^ t3, u, 6);
        CarrylessMultiplyChunk(t0 ^ t2, t1 ^ t3, u, 8);

        ulong t4 = u[6] ^ u[8];
        ulong t5 = u[7] ^ u[9];

        ulong v0 = (t4 << 1) ^ u[6];
        ulong v1 = t4 ^ (t5 << 1) ^ u[7];
        ulong v2 = t5;

        ulong w0 = u[0];
        ulong w1 = u[1] ^ u[0] ^ u[4];
        ulong w2 = u[1] ^ u[5];

        ulong a0 = w0 ^ v0 ^ (u[2] << 4) ^ (u[2] << 1);
        ulong a1 = w1 ^ v1 ^ (u[3] << 4) ^ (u[3] << 1);
        ulong a2 = w2 ^ v2;

        // Normalises to 44-bit limbs, carrying the excess upward, so that the following one-bit
        // right shift can move bits across limb boundaries.
        a1 ^= a0 >> 44;
        a0 &= M44;
        a2 ^= a1 >> 44;
        a1 &= M44;

        a0 = (a0 >> 1) ^ ((a1 & 1UL) << 43);
        a1 = (a1 >> 1) ^ ((a2 & 1UL) << 43);
        a2 >>= 1;

        // The doubling-shift cascade multiplies by 1 + x + x^2 + ... + x^63, which divides by 1 +
        // x within the word. Bit 43 of each finished limb then seeds the next limb's cascade.
        a0 ^= a0 << 1;
        a0 ^= a0 << 2;
        a0 ^= a0 << 4;
        a0 ^= a0 << 8;
        a0 ^= a0 << 16;
        a0 ^= a0 << 32;
        a0 &= M44;

        a1 ^= a0 >> 43;
        a1 ^= a1 << 1;
        a1 ^= a1 << 2;
        a1 ^= a1 << 4;
        a1 ^= a1 << 8;
        a1 ^= a1 << 16;
        a1 ^= a1 << 32;
        a1 &= M44;

        a2 ^= a1 >> 43;
        a2 ^= a2 << 1;
        a2 ^= a2 << 2;
        a2 ^= a2 << 4;
        a2 ^= a2 << 8;
        a2 ^= a2 << 16;
        a2 ^= a2 << 32;

        // The interpolated coefficients are placed at their limb offsets and then repacked into
        // 64-bit words.
        zz[0] = w0;
        zz[1] = w1 ^ a0 ^ u[2];
        zz[2] = w2 ^ a1 ^ a0 ^ u[3];
        zz[3] = a2 ^ a1;
        zz[4] = a2 ^ u[2];
        zz[5] = u[3];

        ReduceWideProduct(zz);
    }

    /// <summary>
    /// Computes the carry-less product of x and y using a 3-bit window table, where table[i] is y
    /// times i as a polynomial; for example, table[3] = (y &lt;&lt; 1) ^ y and table[5] = (y
    /// &lt;&lt; 2) ^ y.
    /// </summary>
    protected static void CarrylessMultiplyChunk(ulong x, ulong y, ulong[] z, int zOff)
    {
        ulong[] table = new ulong[8];
        table[1] = y;
        table[2] = table[1] << 1;
        table[3] = table[2] ^ y;
        table[4] = table[2] << 1;
        table[5] = table[4] ^ y;
        table[6] = table[3] << 1;
        table[7] = table[6] ^ y;

        uint u = (uint)x;
        ulong h = 0UL;
        // The low 9 bits of x are handled first; the loop then takes 12-bit windows at bits 33, 21
        // and 9.
        ulong g = table[(int)(u & 7)] ^ (table[(int)((u >> 3) & 7)] << 3) ^ (table[(int)((u >> 6) & 7)] << 6);

        int k = 33;
        do
        {
            u = (uint)(x >> k);
            ulong bits = table[(int)(u & 7)]
                ^ (table[(int)((u >> 3) & 7)] << 3)
                ^ (table[(int)((u >> 6) & 7)] << 6)
                ^ (table[(int)((u >> 9) & 7)] << 9);
            g ^= bits << k;
            // C# masks a ulong shift count to its low 6 bits, so >> -k shifts by 64 - k (31 for k
            // = 33). This catches the bits that << k pushed out of g.
            h ^= bits >> -k;
        }
        while ((k -= 12) > 0);

        // The output is two 44-bit-aligned limbs: the low 44 bits, then bits 44 and up.
        z[zOff] = g & M44;
        z[zOff + 1] = (g >> 44) ^ (h << 20);
    }

    /// <summary>
    /// Fills all five words of zz with the unreduced square: two words each come from x[0] and
    /// x[1], and one comes from the 3-bit top word.
    /// </summary>
    protected static void SquareElements(ulong[] x, ulong[] zz) {
        WordConverter.aidz(x[0], zz, 0);
        WordConverter.aidz(x[1], zz, 2);
        zz[4] = WordConverter.aidz((uint)x[2]);
    }
}
