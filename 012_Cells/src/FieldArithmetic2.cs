/*
 * Implements arithmetic on 113-bit binary polynomials held in two 64-bit words, with the upper
 * word limited to 49 bits. MultiplyFieldElements and SpreadWords first build products and squares
 * as four-word unreduced values. ReduceField then folds these back to two words by mapping each
 * bit at position 113 + k onto k and k + 9. InvertField, SquareNTimes and ExponentiateChain chain
 * these squarings and multiplications. MultiplyAdd and SquareXorInto leave the accumulator
 * unreduced, so several terms can be summed before a single ReduceField call.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class FieldArithmetic2
{
    /// <summary>
    /// Each word of x and y is read before the matching word of z is written, so z may be the same
    /// array as x or y.
    /// </summary>
    public static void XorTwoWords(ulong[] x, ulong[] y, ulong[] z)
    {
        ulong[] result = z;
        ulong first = x[0], second = y[0];
        result[0] = first ^ second;
        z[1] = x[1] ^ y[1];
    }

    public static void XorFourWords(ulong[] x, ulong[] y, ulong[] z)
    {
        ulong[] result = z;
        ulong first = x[0], second = y[0];
        result[0] = first ^ second;
        z[1] = x[1] ^ y[1];
        z[2] = x[2] ^ y[2];
        z[3] = x[3] ^ y[3];
    }

    /// <summary>
    /// Flips bit 0 of the low word, which adds the constant 1, and copies the upper word unchanged.
    /// </summary>
    public static void SetConstantAndCopy(ulong[] x, ulong[] z)
    {
        ulong[] result = z;
        ulong first = x[0];
        result[0] = first ^ 1UL;
        z[1] = x[1];
    }

    private static void XorInto(ulong[] x, ulong[] z)
    {
        ulong[] target = z;
        ulong[] result = target;
        int index = 0;
        ulong first = x[0];
        result[index] = first ^ target[index];
        z[1] ^= x[1];
    }

    public static ulong[] MultiplyScalar(BigNumber2 value) => ShiftOps.yps(113, value);

    public static void ExponentiateChain(ulong[] x, ulong[] z)
    {
        ulong[] temp = WordArray.blmh();
        WordArray.blme(x, z);
        // Runs 56 times (i = 1, 3, …, 111); each pass squares z twice and then adds x.
        for (int i = 1; i < 113; i += 2)
        {
            SpreadWords(z, temp);
            ReduceField(temp, z);
            SpreadWords(z, temp);
            ReduceField(temp, z);
            XorInto(x, z);
        }
    }

    /// <summary>
    /// Compute the inverse of an element using the Itoh-Tsujii algorithm.
    /// </summary>
    public static void InvertField(ulong[] x, ulong[] z)
    {
        if (WordArray.blmf(x))
        {
            throw new InvalidOperationException();
        }

        // Addition chain: t0 becomes x^3, then x^7; t1 becomes x^(2^6-1), then x^(2^7-1); t0
        // becomes x^(2^14-1); t1 becomes x^(2^28-1); t0 becomes x^(2^56-1); t1 becomes
        // x^(2^112-1). The final squaring gives x^(2^113-2), which is the inverse because every
        // nonzero element satisfies x^(2^113-1) = 1.
        ulong[] t0 = WordArray.blmg(), t1 = WordArray.blmg();
        SquareField(x, t0);
        MultiplyField(t0, x, t0);
        SquareField(t0, t0);
        MultiplyField(t0, x, t0);
        SquareNTimes(t0, 3, t1);
        MultiplyField(t1, t0, t1);
        SquareField(t1, t1);
        MultiplyField(t1, x, t1);
        SquareNTimes(t1, 7, t0);
        MultiplyField(t0, t1, t0);
        SquareNTimes(t0, 14, t1);
        MultiplyField(t1, t0, t1);
        SquareNTimes(t1, 28, t0);
        MultiplyField(t0, t1, t0);
        SquareNTimes(t0, 56, t1);
        MultiplyField(t1, t0, t1);
        SquareField(t1, z);
    }

    /// <summary>
    /// Compute the product of two elements
    /// </summary>
    public static void MultiplyField(ulong[] x, ulong[] y, ulong[] z)
    {
        ulong[] product = WordArray.blmh();
        MultiplyFieldElements(x, y, product);
        ReduceField(product, z);
    }

    /// <summary>
    /// Compute acc = acc + (a * b)
    /// </summary>
    public static void MultiplyAdd(ulong[] x, ulong[] y, ulong[] accumulator)
    {
        ulong[] product = WordArray.blmh();
        MultiplyFieldElements(x, y, product);
        XorFourWords(accumulator, product, accumulator);
    }

    public static void ReduceField(ulong[] xx, ulong[] z)
    {
        ulong x0 = xx[0], x1 = xx[1], x2 = xx[2], x3 = xx[3];
        // Worked fold: bit 192 (bit 0 of x3) lands on bit 79 through x3 << 15 into x1, and on bit
        // 88 through x3 << 24; these are 192 - 113 and that plus 9. x2 is folded the same way into
        // x0 and x1.
        x1 ^= (x3 << 15) ^ (x3 << 24);
        x2 ^= (x3 >> 49) ^ (x3 >> 40);
        x0 ^= (x2 << 15) ^ (x2 << 24);
        x1 ^= (x2 >> 49) ^ (x2 >> 40);
        // Any bits at 113 and above still in x1 are folded once more into bits 0 and 9, and the
        // 49-bit mask then clears them.
        ulong carry = x1 >> 49;
        z[0] = x0 ^ carry ^ (carry << 9);
        z[1] = x1 & 0x1FFFFFFFFFFFFUL;
    }

    public static void ReduceCarry(ulong[] z, int offset)
    {
        ulong high = z[offset + 1];
        ulong carry = high >> 49;
        z[offset] ^= carry ^ (carry << 9);
        z[offset + 1] = high & 0x1FFFFFFFFFFFFUL;
    }

    public static void DeinterleaveWords(ulong[] x, ulong[] z)
    {
        ulong word0 = x[0], word1 = x[1],
            odd;
        ulong spread0 = WordConverter.aiea(word0), spread1 = WordConverter.aiea(word1);
        odd = spread1;
        ulong even = (spread0 & 0xFFFFFFFFUL) | (odd << 32),
            shifted = (spread0 >> 32) | (odd & 0xFFFFFFFF00000000UL);
        // The shifts by 57 and 5, with their spill-overs >> 7 and >> 59, multiply shifted by x^57
        // + x^5. Since (x^57 + x^5)^2 = x^114 + x^10, the fold rule of ReduceField turns that
        // square into x.
        z[0] = even ^ (shifted << 57) ^ (shifted << 5);
        z[1] = (shifted >> 7) ^ (shifted >> 59);
    }

    public static void SquareField(ulong[] x, ulong[] z)
    {
        ulong[] temp = WordArray.blmh();
        SpreadWords(x, temp);
        ReduceField(temp, z);
    }

    public static void SquareXorInto(ulong[] x, ulong[] zz)
    {
        ulong[] temp = WordArray.blmh(), square = temp;
        SpreadWords(x, square);
        XorFourWords(zz, square, zz);
    }

    /// <summary>
    /// Squares T times of a field element.
    /// </summary>
    public static void SquareNTimes(ulong[] x, int count, ulong[] z)
    {
        ulong[] temp = WordArray.blmh();
        SpreadWords(x, temp);
        ReduceField(temp, z);
        // Because of the pre-decrement, count = 1 squares once, and a count of zero or below still
        // squares once.
        while (--count > 0)
        {
            SpreadWords(z, temp);
            ReduceField(temp, z);
        }
    }

    public static uint IsOdd(ulong[] x) => (uint)x[0] & 1U;

    protected static void MultiplyFieldElements(ulong[] x, ulong[] y, ulong[] zz)
    {
        ulong x0 = x[0], x1 = x[1];
        // Re-splits each element into two 57-bit halves: x0 keeps bits 0..56 and x1 gathers bits
        // 57..112 across the word boundary.
        x1 = ((x0 >> 57) ^ (x1 << 7)) & 0x1FFFFFFFFFFFFFFUL;
        x0 &= 0x1FFFFFFFFFFFFFFUL;
        ulong y0 = y[0], y1 = y[1];
        y1 = ((y0 >> 57) ^ (y1 << 7)) & 0x1FFFFFFFFFFFFFFUL;
        y0 &= 0x1FFFFFFFFFFFFFFUL;
        ulong[] parts = new ulong[6];
        // Karatsuba: three products instead of four. The middle term is recovered by XOR-ing out
        // the low and high products, since addition here is XOR.
        CarrylessMultiplyWord(x0, y0, parts, 0);
        CarrylessMultiplyWord(x1, y1, parts, 2);
        CarrylessMultiplyWord(x0 ^ x1, y0 ^ y1, parts, 4);
        ulong middle = parts[1] ^ parts[2],
            low = parts[0],
            high = parts[3],
            mid0 = parts[4] ^ low ^ middle,
            mid1 = parts[5] ^ high ^ middle;
        // Recombines the parts at bit offsets 0, 57, 114 and 171 into four words holding up to 225
        // bits.
        zz[0] = low ^ (mid0 << 57);
        zz[1] = (mid0 >> 7) ^ (mid1 << 50);
        zz[2] = (mid1 >> 14) ^ (high << 43);
        zz[3] = high >> 21;
    }

    protected static void CarrylessMultiplyWord(ulong x, ulong y, ulong[] z, int offset)
    {
        // table[i] holds the carry-less product of y with the 3-bit value i.
        ulong[] table = new ulong[8];
        table[1] = y;
        table[2] = table[1] << 1;
        table[3] = table[2] ^ y;
        table[4] = table[2] << 1;
        table[5] = table[4] ^ y;
        table[6] = table[3] << 1;
        table[7] = table[6] ^ y;
        uint bits = (uint)x;
        ulong high = 0, low = table[(int)bits & 7], entry;
        // Steps over x nine bits at a time, from bit 48 down to bit 3, combining three table
        // lookups per step; the first lookup above covered bits 0..2. C# masks shift counts to six
        // bits, so >> -shift acts as >> (64 - shift) and moves the spill into high.
        int shift = 48, next;
        do
        {
            bits = (uint)(x >> shift);
            entry = table[(int)bits & 7] ^ table[((int)bits >> 3) & 7] << 3 ^ table[((int)bits >> 6) & 7] << 6;
            low ^= entry << shift;
            high ^= entry >> -shift;
            next = shift - 9;
        }
        while ((shift = next) > 0);
        ulong mask = x & 72198606942111744UL;
        high ^= (mask & (ulong)((long)(y << 7) >> 63)) >> 8;
        // Returns the product split at bit 57 to match the layout MultiplyFieldElements expects.
        z[offset] = low & 0x1FFFFFFFFFFFFFFUL;
        z[offset + 1] = (low >> 57) ^ (high << 7);
    }

    /// <summary>
    /// Squares a field element.
    /// </summary>
    protected static void SpreadWords(ulong[] x, ulong[] zz)
    {
        // Writes two words per input word into zz, giving the four-word value that SquareField and
        // SquareNTimes then reduce.
        WordConverter.aidz(x[0], zz, 0);
        WordConverter.aidz(x[1], zz, 2);
    }
}
