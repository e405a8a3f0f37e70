/*
 * Does modular arithmetic on 256-bit numbers held as eight uint words, lowest word first, with
 * double-width values in sixteen words. Multiply and the square methods form a sixteen-word
 * product through ArrayUtil and fold it back with ReduceProduct, which hands its last carry to
 * AddSmall. Eight-word results are brought back into range by subtracting Prime once when a step
 * carries out or the aqbn check against Prime holds. The sixteen-word methods use PrimeSquared
 * instead. Results are written into arrays the caller passes in.
 */
using System;

internal sealed class PrimeFieldMath
{
    public PrimeFieldMath()
    {
    }

    /// <summary>
    /// The modulus, lowest word first. Its top word is all ones, which the range filters rely on,
    /// and its low word is odd, which Halve relies on.
    /// </summary>
    internal static readonly uint[] Prime = { 0xFFFFFFFFU, 0xFFFFFFFFU, 0xFFFFFFFFU, 0x00000000U,
        0x00000000U, 0x00000000U, 0x00000001U, 0xFFFFFFFFU };

    /// <summary>
    /// A sixteen-word bound used by the double-width methods. Its top word, 0xFFFFFFFE, drives
    /// their quick filter.
    /// </summary>
    private static readonly uint[] PrimeSquared = { 1U, 0U, 0U, 0xFFFFFFFEU, 0xFFFFFFFFU, 0xFFFFFFFFU, 0xFFFFFFFEU, 0X00000001U,
        0xFFFFFFFEU, 0X00000001U, 0xFFFFFFFEU, 0X00000001U, 0X00000001U, 0xFFFFFFFEU, 0X00000002U, 0xFFFFFFFEU };

    public static void AddMod(uint[] left, uint[] right, uint[] result)
    {
        // The top-word test is a cheap filter. A value whose top word is below 0xFFFFFFFF is
        // already below Prime, so the aqbn check runs only when that word is all ones.
        if (ArrayUtil.aqbk(left, right, result) != 0U || (result[7] == 0xFFFFFFFFU &&
            ArrayUtil.aqbn(result, Prime)))
        {
            SubtractPrime(result);
        }
    }

    public static void AddWide(uint[] left, uint[] right, uint[] result)
    {
        // The same pattern at double width: a top word under 0xFFFFFFFE means the value is below
        // PrimeSquared, so cefr runs only otherwise.
        if (BitOps.cefj(16, left, right, result) != 0U || (result[15] >= 0xFFFFFFFEU &&
            BitOps.cefr(16, result, PrimeSquared)))
        {
            BitOps.cefu(16, PrimeSquared, result);
        }
    }

    public static void Double(uint[] value, uint[] result)
    {
        if (BitOps.cefl(8, value, result) != 0U || (result[7] == 0xFFFFFFFFU &&
            ArrayUtil.aqbn(result, Prime)))
        {
            SubtractPrime(result);
        }
    }

    public static uint[] FromBytes(BigNumber value)
    {
        uint[] result;
        result = BitOps.cefj(256, value);
        if (result[7] == 0xFFFFFFFFU && ArrayUtil.aqbn(result, Prime))
        {
            ArrayUtil.aqbk(Prime, result, 0);
        }
        return result;
    }

    public static void Halve(uint[] value, uint[] result)
    {
        if ((value[0] & 1U) == 0U)
        {
            BitOps.cefj(8, value, 0U, result);
            return;
        }
        // Prime is odd, so for an odd value the aqbk sum with Prime is even. The carry out of that
        // sum goes to cefk together with the eight-word result.
        uint carry;
        carry = ArrayUtil.aqbk(value, Prime, result);
        BitOps.cefk(8, result, carry);
    }

    public static void Negate(uint[] value, uint[] result)
    {
        FieldMath2.doaf(Prime, value, result);
    }

    /// <summary>
    /// Returns -1 for zero and 0 otherwise, with no branch on the value. The OR of all words is
    /// folded so its top bit is clear but it stays nonzero if any bit was set. Subtracting 1 then
    /// goes negative only for zero, and the shift by 31 spreads that sign. Example: an OR of
    /// 0x80000000 folds to 0x40000000, minus 1 is positive, so the result is 0.
    /// </summary>
    public static int IsZero(uint[] value)
    {
        uint bits;
        bits = 0U;
        for (int i = 0; i < 8; ++i)
        {
            bits |= value[i];
        }
        bits = (bits >> 1) | (bits & 1U);
        return ((int)bits - 1) >> 31;
    }

    public static void Multiply(uint[] left, uint[] right, uint[] result)
    {
        // Gets its wide buffer from ArrayUtil.aqbl() on each call. MultiplyInto takes the caller's
        // buffer instead, which must hold at least sixteen words because ReduceProduct reads
        // indexes 0 to 15.
        uint[] wide = ArrayUtil.aqbl();
        ArrayUtil.aqbn(left, right, wide);
        ReduceProduct(wide, result);
    }

    public static void MultiplyInto(uint[] left, uint[] right, uint[] result, uint[] wide)
    {
        ArrayUtil.aqbn(left, right, wide);
        ReduceProduct(wide, result);
    }

    public static void Subtract(uint[] left, uint[] right, uint[] result)
    {
        if (ArrayUtil.aqbm(left, right, result) != 0U || (result[15] >= 0xFFFFFFFEU &&
            BitOps.cefr(16, result, PrimeSquared)))
        {
            BitOps.cefu(16, PrimeSquared, result);
        }
    }

    public static void NegateMod(uint[] value, uint[] result)
    {
        // Zero takes its own aqbp path with Prime as both operands, so zero does not come out as
        // Prime itself.
        if (IsZero(value) != 0)
        {
            ArrayUtil.aqbp(Prime, Prime, result);
            return;
        }
        ArrayUtil.aqbp(Prime, value, result);
    }

    public static void GenerateRandom(RandomSource random, uint[] result)
    {
        byte[] bytes = new byte[32];
        // Each attempt draws 32 fresh bytes, and the loop repeats until cefs against Prime returns
        // nonzero, discarding rejected draws whole.
        do
        {
            random.NextBytes(bytes);
            ByteConverter.bxnj(bytes, 0, result, 0, 8);
        } while (BitOps.cefs(8, result, Prime) == 0);
    }

    public static void GenerateNonZero(RandomSource random, uint[] result)
    {
        do
        {
            GenerateRandom(random, result);
        } while (IsZero(result) != 0);
    }

    public static void ReduceProduct(uint[] wide, uint[] result)
    {
        // Word 8 is lowered by 6 here, and 6 is added back to the final carry. Word 8 is folded
        // into words 0, 3, 6 and 7 with the same +1, -1, -1, +1 pattern that AddSmall applies to
        // the carry, so the two adjustments cancel modulo Prime.
        long w8 = wide[8] - 6L;
        long w9 = wide[9];
        long w10 = wide[10];
        long w11 = wide[11];
        long w12 = wide[12];
        long w13 = wide[13];
        long w14 = wide[14];
        long w15 = wide[15];

        long t0 = w8 + w9;
        long t1 = w9 + w10;
        long t2 = w10 + w11 - w15;
        long t3 = w11 + w12;
        long t4 = w12 + w13;
        long t5 = w13 + w14;
        long t6 = w14 + w15;
        long t7 = t5 - t0;

        // carry is a signed long and >>= 32 shifts arithmetically, so a negative partial sum
        // borrows from the next word instead of wrapping.
        long carry = 0L;
        carry += wide[0] - t3 - t7;
        result[0] = (uint)carry;
        carry >>= 32;
        carry += wide[1] + t1 - t4 - t6;
        result[1] = (uint)carry;
        carry >>= 32;
        carry += wide[2] + t2 - t5;
        result[2] = (uint)carry;
        carry >>= 32;
        carry += wide[3] + (t3 << 1) + t7 - t6;
        result[3] = (uint)carry;
        carry >>= 32;
        carry += wide[4] + (t4 << 1) + w14 - t1;
        result[4] = (uint)carry;
        carry >>= 32;
        carry += wide[5] + (t5 << 1) - t2;
        result[5] = (uint)carry;
        carry >>= 32;
        carry += wide[6] + (t6 << 1) + t7;
        result[6] = (uint)carry;
        carry >>= 32;
        carry += wide[7] + (w15 << 1) + w8 - t2 - t4;
        result[7] = (uint)carry;
        carry >>= 32;
        // The final carry is cast to uint for AddSmall, so after adding 6 it must lie between 0
        // and 2^32 - 1.
        carry += 6L;
        AddSmall((uint)carry, result);
    }

    /// <summary>
    /// Folds overflow into the low words by adding it at words 0 and 7 and subtracting it at words
    /// 3 and 6. The blocks for words 1 and 2, and for words 4 and 5, run only when a carry or
    /// borrow reaches them, since otherwise those words are unchanged.
    /// </summary>
    public static void AddSmall(uint overflow, uint[] result)
    {
        long carry;
        carry = 0L;
        if (overflow != 0U)
        {
            long value;
            value = overflow;
            carry += result[0] + value;
            result[0] = (uint)carry;
            carry >>= 32;
            if (carry != 0L)
            {
                carry += result[1];
                result[1] = (uint)carry;
                carry >>= 32;
                carry += result[2];
                result[2] = (uint)carry;
                carry >>= 32;
            }
            carry += result[3] - value;
            result[3] = (uint)carry;
            carry >>= 32;
            if (carry != 0L)
            {
                carry += result[4];
                result[4] = (uint)carry;
                carry >>= 32;
                carry += result[5];
                result[5] = (uint)carry;
                carry >>= 32;
            }
            carry += result[6] - value;
            result[6] = (uint)carry;
            carry >>= 32;
            carry += result[7] + value;
            result[7] = (uint)carry;
            carry >>= 32;
        }
        if (carry != 0L || (result[7] == 0xFFFFFFFFU && ArrayUtil.aqbn(result, Prime)))
        {
            SubtractPrime(result);
        }
    }

    public static void Square(uint[] value, uint[] result)
    {
        uint[] wide;
        wide = ArrayUtil.aqbl();
        ArrayUtil.aqbl(value, wide);
        ReduceProduct(wide, result);
    }

    public static void SquareAndReduce(uint[] value, uint[] result, uint[] wide)
    {
        ArrayUtil.aqbl(value, wide);
        ReduceProduct(wide, result);
    }

    public static void SquareRepeated(uint[] value, int count, uint[] result)
    {
        uint[] wide;
        wide = ArrayUtil.aqbl();
        ArrayUtil.aqbl(value, wide);
        ReduceProduct(wide, result);
        // The aqbl-and-reduce step runs count times in total: once before the loop, then count
        // minus 1 times on result. A count of 1 or less still runs it once.
        while (--count > 0)
        {
            ArrayUtil.aqbl(result, wide);
            ReduceProduct(wide, result);
        }
    }

    public static void SquareRepeatedInto(uint[] value, int count, uint[] result, uint[] wide)
    {
        ArrayUtil.aqbl(value, wide);
        ReduceProduct(wide, result);
        while (--count > 0)
        {
            ArrayUtil.aqbl(result, wide);
            ReduceProduct(wide, result);
        }
    }

    public static void ReduceAfterSubtract(uint[] left, uint[] right, uint[] result)
    {
        // A nonzero return from aqbp makes AddPrime add Prime back once.
        if (ArrayUtil.aqbp(left, right, result) != 0)
        {
            AddPrime(result);
        }
    }

    public static void AddWithCarry(uint[] left, uint[] right, uint[] result)
    {
        if (BitOps.cefo(16, left, right, result) != 0)
        {
            BitOps.cefj(16, PrimeSquared, result);
        }
    }

    public static void ReduceSmall(uint[] value, uint[] result)
    {
        if (BitOps.cefk(8, value, 0U, result) != 0U || (result[7] == 0xFFFFFFFFU &&
            ArrayUtil.aqbn(result, Prime)))
        {
            SubtractPrime(result);
        }
    }

    /// <summary>
    /// Subtracts Prime in place by adding its two's complement, which is nonzero only in words 0,
    /// 3, 6 and 7. The carry out of word 7 is dropped, so the sum wraps modulo 2^256. Words 1, 2, 4
    /// and 5 change only when a carry reaches them.
    /// </summary>
    private static void SubtractPrime(uint[] value)
    {
        long carry = value[0] + 1L;
        value[0] = (uint)carry;
        carry >>= 32;
        if (carry != 0L)
        {
            carry += value[1];
            value[1] = (uint)carry;
            carry >>= 32;
            carry += value[2];
            value[2] = (uint)carry;
            carry >>= 32;
        }
        carry += value[3] - 1L;
        value[3] = (uint)carry;
        carry >>= 32;
        if (carry != 0L)
        {
            carry += value[4];
            value[4] = (uint)carry;
            carry >>= 32;
            carry += value[5];
            value[5] = (uint)carry;
            carry >>= 32;
        }
        carry += value[6] - 1L;
        value[6] = (uint)carry;
        carry >>= 32;
        carry += value[7] + 1L;
        value[7] = (uint)carry;
    }

    /// <summary>
    /// Mirrors SubtractPrime: subtracting the two's complement of Prime adds Prime modulo 2^256,
    /// which brings back a result that wrapped below zero.
    /// </summary>
    private static void AddPrime(uint[] value)
    {
        long carry = value[0] - 1L;
        value[0] = (uint)carry;
        carry >>= 32;
        if (carry != 0L)
        {
            carry += value[1];
            value[1] = (uint)carry;
            carry >>= 32;
            carry += value[2];
            value[2] = (uint)carry;
            carry >>= 32;
        }
        carry += value[3] + 1L;
        value[3] = (uint)carry;
        carry >>= 32;
        if (carry != 0L)
        {
            carry += value[4];
            value[4] = (uint)carry;
            carry >>= 32;
            carry += value[5];
            value[5] = (uint)carry;
            carry >>= 32;
        }
        carry += value[6] + 1L;
        value[6] = (uint)carry;
        carry >>= 32;
        carry += value[7] - 1L;
        value[7] = (uint)carry;
    }
}
