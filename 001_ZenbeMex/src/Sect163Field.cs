/*
 * Arithmetic on binary polynomials of degree below 163, each held in three ulong words of 64, 64
 * and 35 bits. Reduce and FoldTopWord reduce them modulo x^163 + x^7 + x^6 + x^3 + 1. Addition is
 * XOR, and products and squares are first built in a six-word wide form that Reduce folds back.
 * MultiplyCore splits its inputs into 55-bit limbs, forms five limb products with MultiplyWord and
 * recombines them. Invert, RaiseToPowerOfTwo and SquareNTimes are built from repeated squaring and
 * multiplication.
 */
using System;

internal static class Sect163Field
{
    /// <summary>
    /// This is a three-word element in the same layout, multiplied with one half of the split input
    /// in SolveQuadratic.
    /// </summary>
    private static readonly ulong[] SquareRootFactor = new ulong[]
    {
        13176245766935393968uL, 5270498306774195053uL, 19634136210uL
    };

    public static void AddInto(ulong[] left, ulong[] right, ulong[] result)
    {
        // Addition over GF(2) is bitwise XOR, so each word is added on its own with no carries.
        result[0] = (left[0] ^ right[0]);
        result[1] = (left[1] ^ right[1]);
        result[2] = (left[2] ^ right[2]);
    }

    public static void AccumulateSum(ulong[] left, ulong[] right, ulong[] result)
    {
        // This adds left + right onto the existing result instead of overwriting it.
        result[0] ^= (left[0] ^ right[0]);
        result[1] ^= (left[1] ^ right[1]);
        result[2] ^= (left[2] ^ right[2]);
    }

    public static void AddWide(ulong[] left, ulong[] right, ulong[] result)
    {
        // This six-word variant adds unreduced products; no reduction happens here.
        result[0] = (left[0] ^ right[0]);
        result[1] = (left[1] ^ right[1]);
        result[2] = (left[2] ^ right[2]);
        result[3] = (left[3] ^ right[3]);
        result[4] = (left[4] ^ right[4]);
        result[5] = (left[5] ^ right[5]);
    }

    public static void AddOne(ulong[] value, ulong[] result)
    {
        // Adding 1 flips only the constant-term bit.
        result[0] = (value[0] ^ 1uL);
        result[1] = value[1];
        result[2] = value[2];
    }

    public static void AccumulateInto(ulong[] value, ulong[] result)
    {
        result[0] ^= value[0];
        result[1] ^= value[1];
        result[2] ^= value[2];
    }

    public static ulong[] ToFieldElement(BigNumber value)
    {
        // The field width 163 is passed to ArrayFactory.ahoi together with the value.
        return ArrayFactory.ahoi(163, value);
    }

    public static void RaiseToPowerOfTwo(ulong[] value, ulong[] result)
    {
        // Starting from what ArrayUtil.crqs places in result, each of the 81 passes (i = 1, 3,
        // ..., 161) replaces result with result^4 + value, reducing after each of the two
        // squarings.
        ulong[] wide = ArrayUtil.crqv();
        ArrayUtil.crqs(value, result);
        for (int i = 1; i < 163; i += 2)
        {
            ExpandSquare(result, wide);
            Reduce(wide, result);
            ExpandSquare(result, wide);
            Reduce(wide, result);
            AccumulateInto(value, result);
        }
    }

    public static void Invert(ulong[] value, ulong[] result)
    {
        // When ArrayUtil.crqt returns true for the value, an InvalidOperationException is thrown
        // instead of computing.
        if (ArrayUtil.crqt(value))
        {
            throw new InvalidOperationException();
        }
        // This computes x^(2^163 - 2), which is the inverse because x^(2^163 - 1) = 1 for nonzero
        // x. Writing e(n) = 2(2^n - 1), t0 moves through exponents e(1), e(2), e(3), e(6), e(9),
        // e(18), e(27), e(54) and e(81) using e(a+b) = e(a)·2^b + e(b). Each step squares b times
        // and then multiplies, and the last gives e(162) = 2^163 - 2.
        ulong[] t0 = ArrayUtil.crqu();
        ulong[] t1 = ArrayUtil.crqu();
        Square(value, t0);
        SquareNTimes(t0, 1, t1);
        Multiply(t0, t1, t0);
        SquareNTimes(t1, 1, t1);
        Multiply(t0, t1, t0);
        SquareNTimes(t0, 3, t1);
        Multiply(t0, t1, t0);
        SquareNTimes(t1, 3, t1);
        Multiply(t0, t1, t0);
        SquareNTimes(t0, 9, t1);
        Multiply(t0, t1, t0);
        SquareNTimes(t1, 9, t1);
        Multiply(t0, t1, t0);
        SquareNTimes(t0, 27, t1);
        Multiply(t0, t1, t0);
        SquareNTimes(t1, 27, t1);
        Multiply(t0, t1, t0);
        SquareNTimes(t0, 81, t1);
        Multiply(t0, t1, result);
    }

    public static void Multiply(ulong[] left, ulong[] right, ulong[] result)
    {
        // The buffer has eight words, not six, because MultiplyCore also uses it as the
        // MultiplyWord lookup table at indices 1 to 7.
        ulong[] wide = new ulong[8];
        MultiplyCore(left, right, wide);
        Reduce(wide, result);
    }

    public static void MultiplyInto(ulong[] left, ulong[] right, ulong[] result)
    {
        // The unreduced six-word product is added into result, which must itself be a wide array.
        ulong[] wide = new ulong[8];
        MultiplyCore(left, right, wide);
        AddWide(result, wide, result);
    }

    public static void MultiplyRaw(ulong[] left, ulong[] right, ulong[] result)
    {
        // result serves as both lookup table and output, so it needs eight words, and its word 0
        // must be zero beforehand because MultiplyWord reads table[0] without writing it.
        MultiplyCore(left, right, result);
    }

    public static void Reduce(ulong[] wide, ulong[] result)
    {
        // Word k starts at bit 64k, and x^192 = x^163·x^29 folds to x^29 + x^32 + x^35 + x^36.
        // Words 5, 4 and 3 are therefore folded two words down in that order, with the right
        // shifts spilling into the word above.
        ulong z0 = wide[0];
        ulong z1 = wide[1];
        ulong z2 = wide[2];
        ulong z3 = wide[3];
        ulong z4 = wide[4];
        ulong z5 = wide[5];
        z2 ^= (z5 << 29 ^ z5 << 32 ^ z5 << 35 ^ z5 << 36);
        z3 ^= (z5 >> 35 ^ z5 >> 32 ^ z5 >> 29 ^ z5 >> 28);
        z1 ^= (z4 << 29 ^ z4 << 32 ^ z4 << 35 ^ z4 << 36);
        z2 ^= (z4 >> 35 ^ z4 >> 32 ^ z4 >> 29 ^ z4 >> 28);
        z0 ^= (z3 << 29 ^ z3 << 32 ^ z3 << 35 ^ z3 << 36);
        z1 ^= (z3 >> 35 ^ z3 >> 32 ^ z3 >> 29 ^ z3 >> 28);
        // Bits 163 and above of word 2 fold once more onto bits 0, 3, 6 and 7, and the mask 2^35 -
        // 1 keeps only the bits below 163.
        ulong top = z2 >> 35;
        result[0] = (z0 ^ top ^ top << 3 ^ top << 6 ^ top << 7);
        result[1] = z1;
        result[2] = (z2 & 34359738367uL);
    }

    public static void FoldTopWord(ulong[] value, int offset)
    {
        // Only bits 163 to 191 of the three words at offset are folded, so nothing may lie above
        // word offset + 2.
        ulong top = value[offset + 2];
        ulong carry = top >> 35;
        value[offset] ^= (carry ^ carry << 3 ^ carry << 6 ^ carry << 7);
        value[offset + 2] = (top & 34359738367uL);
    }

    public static void SolveQuadratic(ulong[] value, ulong[] result)
    {
        // BitInterleaver splits the input words into two halves; the halves returned as odd are
        // multiplied by SquareRootFactor, and the even outputs are XORed into the low two words of
        // the product.
        ulong[] odd = ArrayUtil.crqu();
        ulong even0;
        odd[0] = BitInterleaver.InterleavePair64(value[0], value[1], out even0);
        ulong even1;
        odd[1] = BitInterleaver.SplitHalves(value[2], out even1);
        Multiply(odd, Sect163Field.SquareRootFactor, result);
        result[0] ^= even0;
        result[1] ^= even1;
    }

    public static void Square(ulong[] value, ulong[] result)
    {
        ulong[] wide = ArrayUtil.crqv();
        ExpandSquare(value, wide);
        Reduce(wide, result);
    }

    public static void SquareThenAdd(ulong[] value, ulong[] result)
    {
        // As in MultiplyInto, the expanded square is added unreduced into the six-word result.
        ulong[] wide = BigIntArithmetic.eblu();
        ExpandSquare(value, wide);
        AddWide(result, wide, result);
    }

    public static void SquareWide(ulong[] value, ulong[] result)
    {
        ExpandSquare(value, result);
    }

    public static void SquareNTimes(ulong[] value, int count, ulong[] result)
    {
        // The first square always runs, so count 0 and count 1 both square once, and larger counts
        // square count times in total.
        ulong[] wide = ArrayUtil.crqv();
        ExpandSquare(value, wide);
        Reduce(wide, result);
        while (--count > 0)
        {
            ExpandSquare(result, wide);
            Reduce(wide, result);
        }
    }

    public static uint GetLowBit(ulong[] value)
    {
        // The result is bit 0 XOR bit 157; word 2 holds bits 128 to 162, so its bit 29 is bit 157.
        return (uint)(value[0] ^ value[2] >> 29) & 1U;
    }

    private static void CompactWide(ulong[] value)
    {
        // Six 55-bit limbs, limb k starting at bit 55k, are repacked in place into ordinary 64-bit
        // words.
        ulong v0 = value[0];
        ulong v1 = value[1];
        ulong v2 = value[2];
        ulong v3 = value[3];
        ulong v4 = value[4];
        ulong v5 = value[5];
        value[0] = (v0 ^ v1 << 55);
        value[1] = (v1 >> 9 ^ v2 << 46);
        value[2] = (v2 >> 18 ^ v3 << 37);
        value[3] = (v3 >> 27 ^ v4 << 28);
        value[4] = (v4 >> 36 ^ v5 << 19);
        value[5] = v5 >> 45;
    }

    private static void MultiplyCore(ulong[] left, ulong[] right, ulong[] result)
    {
        ulong a0 = left[0];
        ulong a1 = left[1];
        ulong a2 = left[2];
        // The 163-bit operand is split into limbs a0 (bits 0 to 54), a1 (bits 55 to 109) and a2
        // (bits 110 to 162), using the mask 2^55 - 1.
        a2 = (a1 >> 46 ^ a2 << 18);
        a1 = ((a0 >> 55 ^ a1 << 9) & 36028797018963967uL);
        a0 &= 36028797018963967uL;
        ulong b0 = right[0];
        ulong b1 = right[1];
        ulong b2 = right[2];
        b2 = (b1 >> 46 ^ b2 << 18);
        b1 = ((b0 >> 55 ^ b1 << 9) & 36028797018963967uL);
        b0 &= 36028797018963967uL;
        ulong[] table = result;
        // The five products are a0·b0, a2·b2, and the limb polynomials evaluated at 1, at x and at
        // x + 1 (shifts stand for x). Each product is stored as a low and high 55-bit pair in
        // products.
        ulong[] products = new ulong[10];
        MultiplyWord(table, a0, b0, products, 0);
        MultiplyWord(table, a2, b2, products, 2);
        ulong aSum = a0 ^ a1 ^ a2;
        ulong bSum = b0 ^ b1 ^ b2;
        MultiplyWord(table, aSum, bSum, products, 4);
        ulong aShift = a1 << 1 ^ a2 << 2;
        ulong bShift = b1 << 1 ^ b2 << 2;
        MultiplyWord(table, a0 ^ aShift, b0 ^ bShift, products, 6);
        MultiplyWord(table, aSum ^ aShift, bSum ^ bShift, products, 8);
        ulong s0 = products[6] ^ products[8];
        ulong s1 = products[7] ^ products[9];
        ulong t0 = s0 << 1 ^ products[6];
        ulong t1 = s0 ^ s1 << 1 ^ products[7];
        ulong t2 = s1;
        ulong u0 = products[0];
        ulong u1 = products[1] ^ products[0] ^ products[4];
        ulong u2 = products[1] ^ products[5];
        ulong w0 = u0 ^ t0 ^ products[2] << 4 ^ products[2] << 1;
        ulong w1 = u1 ^ t1 ^ products[3] << 4 ^ products[3] << 1;
        ulong w2 = u2 ^ t2;
        // Carries above 55 bits move into the next limb, so w0 and w1 each again hold 55 bits
        // before the divisions.
        w1 ^= w0 >> 55;
        w0 &= 36028797018963967uL;
        w2 ^= w1 >> 55;
        w1 &= 36028797018963967uL;
        // The three-limb value is shifted right one bit across limb boundaries, which divides an
        // exact multiple of x by x.
        w0 = (w0 >> 1 ^ (w1 & 1uL) << 54);
        w1 = (w1 >> 1 ^ (w2 & 1uL) << 54);
        w2 >>= 1;
        // The shift-and-XOR chain makes each bit the XOR of itself and every lower bit, which
        // divides an exact multiple of x + 1 by x + 1. The bit taken by >> 54 carries that prefix
        // into the next limb.
        w0 ^= w0 << 1;
        w0 ^= w0 << 2;
        w0 ^= w0 << 4;
        w0 ^= w0 << 8;
        w0 ^= w0 << 16;
        w0 ^= w0 << 32;
        w0 &= 36028797018963967uL;
        w1 ^= w0 >> 54;
        w1 ^= w1 << 1;
        w1 ^= w1 << 2;
        w1 ^= w1 << 4;
        w1 ^= w1 << 8;
        w1 ^= w1 << 16;
        w1 ^= w1 << 32;
        w1 &= 36028797018963967uL;
        w2 ^= w1 >> 54;
        w2 ^= w2 << 1;
        w2 ^= w2 << 2;
        w2 ^= w2 << 4;
        w2 ^= w2 << 8;
        w2 ^= w2 << 16;
        w2 ^= w2 << 32;
        // The six-limb product is assembled in 55-bit units, and CompactWide then repacks it into
        // 64-bit words.
        result[0] = u0;
        result[1] = (u1 ^ w0 ^ products[2]);
        result[2] = (u2 ^ w1 ^ w0 ^ products[3]);
        result[3] = (w2 ^ w1);
        result[4] = (w2 ^ products[2]);
        result[5] = products[3];
        CompactWide(result);
    }

    private static void MultiplyWord(ulong[] table, ulong x, ulong y, ulong[] output, int offset)
    {
        // The carryless multiples 1·y to 7·y are built in table[1..7]; table[0] is read for zero
        // bit groups but never written here.
        table[1] = y;
        table[2] = table[1] << 1;
        table[3] = (table[2] ^ y);
        table[4] = table[2] << 1;
        table[5] = (table[4] ^ y);
        table[6] = table[3] << 1;
        table[7] = (table[6] ^ y);
        uint bits = (uint)x;
        ulong high = 0uL;
        // The low two bits of x come first. Passes at shifts 47, 38, 29, 20, 11 and 2 then each
        // take nine bits as three 3-bit lookups, covering 2 + 6 × 9 = 56 bits.
        ulong low = table[(int)(bits & 3u)];
        int shift = 47;
        int next;
        do
        {
            bits = (uint)(x >> shift);
            ulong term = table[(int)(bits & 7u)] ^ table[(int)(bits >> 3 & 7u)] << 3 ^ table[(int)(bits >> 6 & 7u)] << 6;
            low ^= term << shift;
            // C# takes the shift count modulo 64, so term >> -shift equals term >> (64 - shift)
            // and catches what term << shift pushes out.
            high ^= term >> -shift;
            next = shift - 9;
            shift = next;
        }
        while (next > 0);
        // The output is split at bit 55 to match the limb layout MultiplyCore uses.
        output[offset] = (low & 36028797018963967uL);
        output[offset + 1] = (low >> 55 ^ high << 9);
    }

    private static void ExpandSquare(ulong[] value, ulong[] wide)
    {
        // BitInterleaver.SpreadArray expands the three input words into the wide array, which the
        // callers then reduce or add.
        BitInterleaver.SpreadArray(value, 0, 3, wide, 0);
    }
}
