/*
 * Does arithmetic on 256-bit values stored as eight 32-bit words, least significant first, against
 * the fixed Modulus, with 16-word helpers for double-width values checked against WideModulus.
 * Add, Double, Copy and AddWord fold the result back with AddComplement whenever a carry leaves
 * the top word or the result reaches Modulus. Multiply and Square build a 16-word value that
 * ReduceWide folds back to eight words. The random fillers redraw until their checks accept the
 * value. All methods are static and write into arrays the caller supplies.
 */
using System;

internal sealed class ModularArithmetic256
{
    public ModularArithmetic256()
    {
    }

    /// <summary>
    /// Word 0 is 0xFFFFFFFF, so Modulus is odd, which Halve relies on. The top word is 0xFFFFFFFE,
    /// which is what the result[7] &gt;= 0xFFFFFFFEu shortcuts below compare against.
    /// </summary>
    internal static readonly uint[] Modulus = 
    {0xFFFFFFFFu, 0xFFFFFFFFu, 0x00000000u, 0xFFFFFFFFu, 0xFFFFFFFFu, 0xFFFFFFFFu, 0xFFFFFFFFu, 0xFFFFFFFEu};
    private static readonly uint[] WideModulus =
    {
        0x00000001u, 0x00000000u, 0xFFFFFFFEu, 0x00000001u, 0x00000001u, 0xFFFFFFFEu, 0x00000000u, 0x00000002u,
        0xFFFFFFFEu, 0xFFFFFFFDu, 0x00000003u, 0xFFFFFFFEu, 0xFFFFFFFFu, 0xFFFFFFFFu, 0x00000000u, 0xFFFFFFFEu
    };

    public static void Add(uint[] left, uint[] right, uint[] result)
    {
        // A carry out of the 256-bit sum, or a result at or above Modulus, triggers one
        // AddComplement. Any value whose top word is below 0xFFFFFFFE is already smaller than
        // Modulus, so the test on result[7] skips the full comparison for it.
        if (ArrayUtil.aqbk(left, right, result) != 0 || (result[7] >= 0xFFFFFFFEu && ArrayUtil.aqbn(result, Modulus)))
        {
            AddComplement(result);
        }
    }

    public static void AddWide(uint[] left, uint[] right, uint[] result)
    {
        // Same conditional fold as Add, but over 16 words against WideModulus, with the shortcut
        // test on result[15].
        if (BitOps.cefj(16, left, right, result) != 0 || (result[15] >= 0xFFFFFFFEu && BitOps.cefr(16, result, WideModulus)))
        {
            BitOps.cefu(16, WideModulus, result);
        }
    }

    public static void Double(uint[] value, uint[] result)
    {
        if (BitOps.cefl(8, value, result) != 0 || (result[7] >= 0xFFFFFFFEu && ArrayUtil.aqbn(result, Modulus)))
        {
            AddComplement(result);
        }
    }

    public static uint[] Generate(BigNumber value)
    {
        uint[] result = BitOps.cefj(256, value);
        // A converted value at or above Modulus is brought back by one call against Modulus before
        // it is returned.
        if (result[7] >= 0xFFFFFFFEu && ArrayUtil.aqbn(result, Modulus))
        {
            ArrayUtil.aqbk(Modulus, result, 0);
        }
        return result;
    }

    public static void NegateRaw(uint[] value, uint[] result)
    {
        FieldMath2.doaf(Modulus, value, result);
    }

    public static void Halve(uint[] value, uint[] result)
    {
        // An even value is shifted down directly with a zero fill.
        if ((value[0] & 1u) == 0)
        {
            BitOps.cefj(8, value, 0, result);
        }
        else
        {
            // Modulus is odd, so adding it to an odd value gives an even sum that halves exactly.
            // The carry out of that addition is passed on with the sum to the shift step.
            uint carry = ArrayUtil.aqbk(value, Modulus, result);
            BitOps.cefk(8, result, carry);
        }
    }

    public static int IsZero(uint[] value)
    {
        // ORs every word, so bits is 0 only for zero. The next step clears the top bit while
        // keeping a set bit, so bits - 1 goes negative only for zero, and the arithmetic shift
        // gives -1 for zero and 0 otherwise. Example: a top word of 0x80000001 becomes 0x40000001,
        // and 0x40000000 >> 31 is 0. Without the step, 0x80000000 would have read as negative.
        uint bits = 0;
        for (int i = 0; i < 8; ++i)
        {
            bits |= value[i];
        }
        bits = bits >> 1 | (bits & 1);
        return (int)(bits - 1) >> 31;
    }

    public static void Multiply(uint[] left, uint[] right, uint[] result)
    {
        uint[] product = ArrayUtil.aqbl();
        ArrayUtil.aqbn(left, right, product);
        ReduceWide(product, result);
    }

    public static void Subtract(uint[] left, uint[] right, uint[] result)
    {
        if (ArrayUtil.aqbm(left, right, result) != 0 || (result[15] >= 0xFFFFFFFEu && BitOps.cefr(16, result, WideModulus)))
        {
            BitOps.cefu(16, WideModulus, result);
        }
    }

    public static void Negate(uint[] value, uint[] result)
    {
        // A zero input takes the Modulus-minus-Modulus path instead of Modulus minus zero.
        if (IsZero(value) != 0)
        {
            ArrayUtil.aqbp(Modulus, Modulus, result);
        }
        else
        {
            ArrayUtil.aqbp(Modulus, value, result);
        }
    }

    public static void FillRandom(RandomSource random, uint[] result)
    {
        byte[] buffer = new byte[32];
        // Each round overwrites all 32 bytes and converts them to eight words. The loop repeats
        // while the comparison against Modulus returns 0, so rejected draws are discarded, not
        // reduced.
        do
        {
            random.NextBytes(buffer);
            ByteConverter.bxnj(buffer, 0, result, 0, 8);
        } while (BitOps.cefs(8, result, Modulus) == 0);
    }

    public static void FillRandomNonZero(RandomSource random, uint[] result)
    {
        // Redraws until IsZero reports 0, that is, until the value is nonzero.
        do
        {
            FillRandom(random, result);
        } while (IsZero(result) != 0);
    }

    /// <summary>
    /// Folds a 16-word value into eight words. The high words wide[8..15] (s0..s7) are combined
    /// into shared sums that are added to or subtracted from each low word. The running total is a
    /// signed long, so a negative intermediate passes down as a borrow through the arithmetic right
    /// shift. The carry left after word 7 counts multiples of 2^256 and is folded in by AddWord.
    /// </summary>
    public static void ReduceWide(uint[] wide, uint[] result)
    {
        long carry, common;
        long s0 = wide[8];
        long s1 = wide[9];
        long s2 = wide[10];
        long s3 = wide[11];
        long s4 = wide[12];
        long s5 = wide[13];
        long s6 = wide[14];
        long s7 = wide[15];
        long sa = s0 + s1;
        long sb = s2 + s3;
        long sc = s4 + s7;
        long sd = s5 + s6;
        long se = sd + (s7 << 1);
        long sf = sa + sd;

        common = sb + sc + sf;
        carry = 0L;
        carry += wide[0] + common + s5 + s6 + s7;
        result[0] = (uint)carry;
        carry >>= 32;
        carry += wide[1] + common - s0 + s6 + s7;
        result[1] = (uint)carry;
        carry >>= 32;
        carry += wide[2] - sf;
        result[2] = (uint)carry;
        carry >>= 32;
        carry += wide[3] + common - s1 - s2 + s5;
        result[3] = (uint)carry;
        carry >>= 32;
        carry += wide[4] + common - sb - s0 + s6;
        result[4] = (uint)carry;
        carry >>= 32;
        carry += wide[5] + se + s2;
        result[5] = (uint)carry;
        carry >>= 32;
        carry += wide[6] + s3 + s6 + s7;
        result[6] = (uint)carry;
        carry >>= 32;
        carry += wide[7] + common + se + s4;
        result[7] = (uint)carry;
        carry >>= 32;

        AddWord((uint)carry, result);
    }

    /// <summary>
    /// Adds word times (2^256 minus Modulus), which is congruent to word times 2^256: +word at
    /// words 0, 3 and 7 and -word at word 2. Words 1 and 4 to 6 are touched only when a carry
    /// reaches them, since adding zero would not change them. A final carry, or a result at or
    /// above Modulus, gets one AddComplement.
    /// </summary>
    public static void AddWord(uint word, uint[] value)
    {
        long carry;

        carry = 0L;
        if (word != 0)
        {
            long w = word;
            carry += value[0] + w;
            value[0] = (uint)carry;
            carry >>= 32;
            if (carry != 0)
            {
                carry += value[1];
                value[1] = (uint)carry;
                carry >>= 32;
            }
            carry += value[2] - w;
            value[2] = (uint)carry;
            carry >>= 32;
            carry += value[3] + w;
            value[3] = (uint)carry;
            carry >>= 32;
            if (carry != 0)
            {
                carry += value[4];
                value[4] = (uint)carry;
                carry >>= 32;
                carry += value[5];
                value[5] = (uint)carry;
                carry >>= 32;
                carry += value[6];
                value[6] = (uint)carry;
                carry >>= 32;
            }
            carry += value[7] + w;
            value[7] = (uint)carry;
            carry >>= 32;
        }
        if (carry != 0L || (value[7] >= 0xFFFFFFFEu && ArrayUtil.aqbn(value, Modulus)))
        {
            AddComplement(value);
        }
    }

    public static void Square(uint[] value, uint[] result)
    {
        uint[] wide = ArrayUtil.aqbl();
        ArrayUtil.aqbl(value, wide);
        ReduceWide(wide, result);
    }

    public static void SquareRepeated(uint[] value, int count, uint[] result)
    {
        uint[] wide = ArrayUtil.aqbl();
        ArrayUtil.aqbl(value, wide);
        ReduceWide(wide, result);

        // The first squaring happens before the loop. Count 3 gives three squarings (the loop runs
        // at 2 and 1), and any count of 1 or less gives exactly one.
        while (--count > 0)
        {
            ArrayUtil.aqbl(result, wide);
            ReduceWide(wide, result);
        }
    }

    public static void SubtractReduced(uint[] left, uint[] right, uint[] result)
    {
        // A borrow means the 256-bit difference wrapped. SubtractComplement then subtracts 2^256
        // minus Modulus, which amounts to adding Modulus back.
        if (ArrayUtil.aqbp(left, right, result) != 0)
        {
            SubtractComplement(result);
        }
    }

    public static void SubtractWide(uint[] left, uint[] right, uint[] result)
    {
        if (BitOps.cefo(16, left, right, result) != 0)
        {
            BitOps.cefj(16, WideModulus, result);
        }
    }

    public static void Copy(uint[] value, uint[] result)
    {
        if (BitOps.cefk(8, value, 0, result) != 0 || (result[7] >= 0xFFFFFFFEu && ArrayUtil.aqbn(result, Modulus)))
        {
            AddComplement(result);
        }
    }

    /// <summary>
    /// Adds 2^256 minus Modulus: +1 at word 0, -1 at word 2, +1 at word 3 and +1 at word 7. The
    /// carry past word 7 is dropped, which removes the 2^256, so the net effect is subtracting
    /// Modulus once.
    /// </summary>
    private static void AddComplement(uint[] value)
    {
        long carry;
        carry = value[0] + 1L;
        value[0] = (uint)carry;
        carry >>= 32;
        if (carry != 0)
        {
            carry += value[1];
            value[1] = (uint)carry;
            carry >>= 32;
        }
        carry += value[2] - 1L;
        value[2] = (uint)carry;
        carry >>= 32;
        carry += value[3] + 1L;
        value[3] = (uint)carry;
        carry >>= 32;
        if (carry != 0)
        {
            carry += value[4];
            value[4] = (uint)carry;
            carry >>= 32;
            carry += value[5];
            value[5] = (uint)carry;
            carry >>= 32;
            carry += value[6];
            value[6] = (uint)carry;
            carry >>= 32;
        }
        carry += value[7] + 1L;
        value[7] = (uint)carry;
    }

    /// <summary>
    /// Mirror of AddComplement: subtracts 2^256 minus Modulus word by word, and the lost borrow
    /// past word 7 makes the net effect adding Modulus once.
    /// </summary>
    private static void SubtractComplement(uint[] value)
    {
        long carry;

        carry = value[0] - 1L;
        value[0] = (uint)carry;
        carry >>= 32;
        if (carry != 0)
        {
            carry += value[1];
            value[1] = (uint)carry;
            carry >>= 32;
        }
        carry += value[2] + 1L;
        value[2] = (uint)carry;
        carry >>= 32;
        carry += value[3] - 1L;
        value[3] = (uint)carry;
        carry >>= 32;
        if (carry != 0)
        {
            carry += value[4];
            value[4] = (uint)carry;
            carry >>= 32;
            carry += value[5];
            value[5] = (uint)carry;
            carry >>= 32;
            carry += value[6];
            value[6] = (uint)carry;
            carry >>= 32;
        }
        carry += value[7] - 1L;
        value[7] = (uint)carry;
    }
}
