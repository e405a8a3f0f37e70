/*
 * Arithmetic on 256-bit values stored as eight 32-bit limbs, least significant first, modulo the
 * value in PrimeLimbs. It also has sixteen-limb helpers checked against WidePrimeLimbs. For sums
 * and differences, the carry or borrow returned by a helper call decides whether one fixed
 * correction, AddPrimeComplement or SubtractPrimeComplement, is applied. Products and squares are
 * formed at double width and folded back to eight limbs by ReduceWide, which passes its leftover
 * top word to AddWord. Callers supply the output arrays; the WithTemp variants also take the
 * sixteen-limb scratch buffer, so no buffer is allocated per call.
 */
#pragma warning disable SA1121
#pragma warning disable SA1131
#pragma warning disable SA1539

#nullable disable
internal sealed class FieldArithmetic4
{
    /// <summary>
    /// The top limb is all ones, so any value whose limb 7 is below uint.MaxValue is already
    /// smaller than this modulus, and the reduction checks use that to skip a full comparison.
    /// </summary>
    internal static readonly uint[] PrimeLimbs = new uint[8]
    {
        uint.MaxValue,
        uint.MaxValue,
        uint.MaxValue,
        0U,
        0U,
        0U,
        1U,
        uint.MaxValue
    };
    /// <summary>
    /// Its top limb is uint.MaxValue - 1, which is why the sixteen-limb methods test result[15]
    /// &gt;= uint.MaxValue - 1 before comparing all limbs.
    /// </summary>
    private static readonly uint[] WidePrimeLimbs = new uint[16]
    {
        1U,
        0U,
        0U,
        uint.MaxValue - 1U,
        uint.MaxValue,
        uint.MaxValue,
        uint.MaxValue - 1U,
        1U,
        uint.MaxValue - 1U,
        1U,
        uint.MaxValue - 1U,
        1U,
        1U,
        uint.MaxValue - 1U,
        2U,
        uint.MaxValue - 1U
    };

    public FieldArithmetic4()
    {
    }

    public static void AddMod(uint[] left, uint[] right, uint[] result)
    {
        // Because of the && short-circuit, eblu runs only when limb 7 is all ones; a nonzero carry
        // from eblr triggers the correction without it.
        if ((long) BigIntArithmetic.eblr(left, right, result) != 0L || result[7] == uint.MaxValue && BigIntArithmetic.eblu(result, FieldArithmetic4.PrimeLimbs))
            FieldArithmetic4.AddPrimeComplement(result);
    }

    public static void ReduceModOrder(uint[] left, uint[] right, uint[] result)
    {
        if ((long) ArrayFactory.ahoh(16, left, right, result) != 0L || result[15] >= uint.MaxValue - 1U && ArrayFactory.ahop(16, result, FieldArithmetic4.WidePrimeLimbs))
            ArrayFactory.ahos(16, FieldArithmetic4.WidePrimeLimbs, result);
    }

    public static void ConditionalAdd(uint[] value, uint[] result)
    {
        if ((long) ArrayFactory.ahoj(8, value, result) != 0L || result[7] == uint.MaxValue && BigIntArithmetic.eblu(result, FieldArithmetic4.PrimeLimbs))
            FieldArithmetic4.AddPrimeComplement(result);
    }

    public static uint[] FromBytes(BigNumber number)
    {
        uint[] limbs = ArrayFactory.ahoh(256, number);
        if (limbs[7] == uint.MaxValue && BigIntArithmetic.eblu(limbs, FieldArithmetic4.PrimeLimbs))
            FieldArithmetic4.AddPrimeComplement(limbs);
        return limbs;
    }

    public static void HalveMod(uint[] value, uint[] result)
    {
        // An even value goes straight to ahoh with a zero carry-in. For an odd value, PrimeLimbs,
        // whose low limb 0xFFFFFFFF is odd, is first combined with it by eblr, and the returned
        // carry is handed to ahoi along with result.
        if (((int) value[0] & 1) == 0)
        {
            ArrayFactory.ahoh(8, value, 0U, result);
        }
        else
        {
            uint carry = BigIntArithmetic.eblr(value, FieldArithmetic4.PrimeLimbs, result);
            ArrayFactory.ahoi(8, result, carry);
        }
    }

    public static void Negate(uint[] value, uint[] result)
    {
        FieldHelper2.EnsureModInverse(FieldArithmetic4.PrimeLimbs, value, result);
    }

    public static int IsZeroFlag(uint[] value)
    {
        uint bits = 0;
        for (int index = 0; index < 8; ++index)
            bits |= value[index];
        // Folding bit 0 into the right-shifted OR keeps it nonzero exactly when some limb is
        // nonzero, and it clears bit 31 so the int cast is never negative. Then folded - 1 >> 31
        // is -1 only for zero: folded 0 gives -1, and folded 5 gives 4 >> 31 = 0. No branch
        // depends on the limb values.
        uint folded = bits >> 1 | bits & 1U;
        return (int) folded - 1 >> 31;
    }

    public static void MulMod(uint[] left, uint[] right, uint[] result)
    {
        // The no-argument ebls() supplies the product buffer for this call. MulModWithTemp takes
        // that buffer from the caller instead, and it must hold at least 16 limbs because
        // ReduceWide reads wide[0] through wide[15].
        uint[] product = BigIntArithmetic.ebls();
        BigIntArithmetic.eblu(left, right, product);
        FieldArithmetic4.ReduceWide(product, result);
    }

    public static void MulModWithTemp(uint[] left, uint[] right, uint[] result, uint[] temp)
    {
        BigIntArithmetic.eblu(left, right, temp);
        FieldArithmetic4.ReduceWide(temp, result);
    }

    public static void SubMod(uint[] left, uint[] right, uint[] result)
    {
        if ((long) BigIntArithmetic.eblt(left, right, result) != 0L || result[15] >= uint.MaxValue - 1U && ArrayFactory.ahop(16, result, FieldArithmetic4.WidePrimeLimbs))
            ArrayFactory.ahos(16, FieldArithmetic4.WidePrimeLimbs, result);
    }

    public static void NegateCanonical(uint[] value, uint[] result)
    {
        if (FieldArithmetic4.IsZeroFlag(value) != 0)
            BigIntArithmetic.eblw(FieldArithmetic4.PrimeLimbs, FieldArithmetic4.PrimeLimbs, result);
        else
            BigIntArithmetic.eblw(FieldArithmetic4.PrimeLimbs, value, result);
    }

    public static void RandomFieldElement(RandomSource3 random, uint[] result)
    {
        byte[] bytes = new byte[32];
        // Each pass draws 32 fresh bytes into eight limbs, and the loop repeats until ahoq against
        // PrimeLimbs returns nonzero, so the number of passes has no fixed bound.
        do
        {
            random.NextBytes(bytes);
            EndianBitConverter.ReadUInt32RangeLittleEndian(bytes, 0, result, 0, 8);
        }
        while (ArrayFactory.ahoq(8, result, FieldArithmetic4.PrimeLimbs) == 0);
    }

    public static void RandomNonZero(RandomSource3 random, uint[] result)
    {
        // Draws whole elements again until IsZeroFlag reports a nonzero value.
        do
        {
            FieldArithmetic4.RandomFieldElement(random, result);
        }
        while (FieldArithmetic4.IsZeroFlag(result) != 0);
    }

    public static void ReduceWide(uint[] wide, uint[] result)
    {
        long x0 = (long) wide[0];
        long x1 = (long) wide[1];
        long x2 = (long) wide[2];
        long x3 = (long) wide[3];
        long x4 = (long) wide[4];
        long x5 = (long) wide[5];
        long x6 = (long) wide[6];
        long x7 = (long) wide[7];
        long x8 = (long) wide[8];
        long x9 = (long) wide[9];
        long x10 = (long) wide[10];
        long x11 = (long) wide[11];
        long x12 = (long) wide[12];
        long x13 = (long) wide[13];
        long x14 = (long) wide[14];
        long x15 = (long) wide[15];
        // Each accumulator below is a signed 64-bit combination of limbs; its low 32 bits become
        // one output limb, and acc >> 32, an arithmetic shift, carries a possibly negative value
        // into the next step. Limbs 0 to 7 enter once each, while limbs 8 to 15 are added or
        // subtracted at several positions through the pairwise sums.
        long adjusted8 = x8 - 6L;
        long sum8To9 = adjusted8 + x9;
        long sum9To10 = x9 + x10;
        long sum10To11 = x10 + x11 - x15;
        long sum11To12 = x11 + x12;
        long sum12To13 = x12 + x13;
        long sum13To14 = x13 + x14;
        long sum14To15 = x14 + x15;
        long difference = sum13To14 - sum8To9;
        long acc0 = 0L + x0 - sum11To12 - difference;
        result[0] = (uint) acc0;
        long carry0 = acc0 >> 32;
        long acc1 = carry0 + x1 + sum9To10 - sum12To13 - sum14To15;
        result[1] = (uint) acc1;
        long carry1 = acc1 >> 32;
        long acc2 = carry1 + x2 + sum10To11 - sum13To14;
        result[2] = (uint) acc2;
        long carry2 = acc2 >> 32;
        long acc3 = carry2 + x3 + (sum11To12 << 1) + difference - sum14To15;
        result[3] = (uint) acc3;
        long carry3 = acc3 >> 32;
        long acc4 = carry3 + x4 + (sum12To13 << 1) + x14 - sum9To10;
        result[4] = (uint) acc4;
        long carry4 = acc4 >> 32;
        long acc5 = carry4 + x5 + (sum13To14 << 1) - sum10To11;
        result[5] = (uint) acc5;
        long carry5 = acc5 >> 32;
        long acc6 = carry5 + x6 + (sum14To15 << 1) + difference;
        result[6] = (uint) acc6;
        long carry6 = acc6 >> 32;
        long acc7 = carry6 + x7 + (x15 << 1) + adjusted8 - sum10To11 - sum12To13;
        result[7] = (uint) acc7;
        long carry7 = acc7 >> 32;
        // The carry out of limb 7 plus 6 is cast to uint and folded back in by AddWord, which also
        // performs the final conditional reduction.
        long finalCarry = carry7 + 6L;
        FieldArithmetic4.AddWord((uint) finalCarry, result);
    }

    public static void AddWord(uint word, uint[] limbs)
    {
        long carry = 0;
        // A zero word skips every limb update, and only the final check runs. Otherwise word is
        // added at limbs 0 and 7 and subtracted at limbs 3 and 6, which is AddPrimeComplement's
        // pattern scaled by word; for word 1 the limb updates are the same.
        if (word != 0U)
        {
            long addend = (long) word;
            long sum0 = carry + ((long) limbs[0] + addend);
            limbs[0] = (uint) sum0;
            long carry0 = sum0 >> 32;
            if (carry0 != 0L)
            {
                long sum1 = carry0 + (long) limbs[1];
                limbs[1] = (uint) sum1;
                long carry1 = sum1 >> 32;
                long sum2 = carry1 + (long) limbs[2];
                limbs[2] = (uint) sum2;
                carry0 = sum2 >> 32;
            }
            long sum3 = carry0 + ((long) limbs[3] - addend);
            limbs[3] = (uint) sum3;
            long carry3 = sum3 >> 32;
            // The limb 0 step can carry only 0 or 1, but the limb 3 step can also borrow -1;
            // either is pushed through limbs 4 and 5 only when nonzero.
            if (carry3 != 0L)
            {
                long sum4 = carry3 + (long) limbs[4];
                limbs[4] = (uint) sum4;
                long carry4 = sum4 >> 32;
                long sum5 = carry4 + (long) limbs[5];
                limbs[5] = (uint) sum5;
                carry3 = sum5 >> 32;
            }
            long sum6 = carry3 + ((long) limbs[6] - addend);
            limbs[6] = (uint) sum6;
            long carry6 = sum6 >> 32;
            long sum7 = carry6 + ((long) limbs[7] + addend);
            limbs[7] = (uint) sum7;
            carry = sum7 >> 32;
        }
        // carry is the signed shift of the limb 7 sum, so overflow past 256 bits triggers one
        // AddPrimeComplement.
        if (carry != 0L || limbs[7] == uint.MaxValue && BigIntArithmetic.eblu(limbs, FieldArithmetic4.PrimeLimbs))
            FieldArithmetic4.AddPrimeComplement(limbs);
    }

    public static void Square(uint[] value, uint[] result)
    {
        uint[] wide = BigIntArithmetic.ebls();
        BigIntArithmetic.ebls(value, wide);
        FieldArithmetic4.ReduceWide(wide, result);
    }

    public static void SquareWithTemp(uint[] value, uint[] result, uint[] temp)
    {
        BigIntArithmetic.ebls(value, temp);
        FieldArithmetic4.ReduceWide(temp, result);
    }

    public static void SquareN(uint[] value, int count, uint[] result)
    {
        uint[] wide = BigIntArithmetic.ebls();
        BigIntArithmetic.ebls(value, wide);
        FieldArithmetic4.ReduceWide(wide, result);
        // The first squaring sits outside the loop, so count 3 squares three times (once plus two
        // loop passes), and a count of 0 or 1 still squares once. result is both input and output
        // of each later pass.
        while (--count > 0)
        {
            BigIntArithmetic.ebls(result, wide);
            FieldArithmetic4.ReduceWide(wide, result);
        }
    }

    public static void SquareNWithTemp(uint[] value, int count, uint[] result, uint[] temp)
    {
        BigIntArithmetic.ebls(value, temp);
        FieldArithmetic4.ReduceWide(temp, result);
        while (--count > 0)
        {
            BigIntArithmetic.ebls(result, temp);
            FieldArithmetic4.ReduceWide(temp, result);
        }
    }

    public static void SubtractMod(uint[] left, uint[] right, uint[] result)
    {
        if ((long) BigIntArithmetic.eblw(left, right, result) == 0L)
            return;
        FieldArithmetic4.SubtractPrimeComplement(result);
    }

    public static void AddOrderConstant(uint[] left, uint[] right, uint[] result)
    {
        if ((long) ArrayFactory.ahom(16, left, right, result) == 0L)
            return;
        ArrayFactory.ahoh(16, FieldArithmetic4.WidePrimeLimbs, result);
    }

    public static void ReduceOnce(uint[] value, uint[] result)
    {
        if ((long) ArrayFactory.ahoi(8, value, 0U, result) != 0L || result[7] == uint.MaxValue && BigIntArithmetic.eblu(result, FieldArithmetic4.PrimeLimbs))
            FieldArithmetic4.AddPrimeComplement(result);
    }

    /// <summary>
    /// Adds 1, -1, -1 and +1 at limbs 0, 3, 6 and 7, pushing carries or borrows through limbs 1-2
    /// and 4-5 only when they are nonzero. The carry out of limb 7 is dropped, so the update wraps
    /// modulo 2^256.
    /// </summary>
    private static void AddPrimeComplement(uint[] limbs)
    {
        long sum0 = (long) limbs[0] + 1L;
        limbs[0] = (uint) sum0;
        long carry0 = sum0 >> 32;
        if (carry0 != 0L)
        {
            long sum1 = carry0 + (long) limbs[1];
            limbs[1] = (uint) sum1;
            long carry1 = sum1 >> 32;
            long sum2 = carry1 + (long) limbs[2];
            limbs[2] = (uint) sum2;
            carry0 = sum2 >> 32;
        }
        long sum3 = carry0 + ((long) limbs[3] - 1L);
        limbs[3] = (uint) sum3;
        long carry3 = sum3 >> 32;
        if (carry3 != 0L)
        {
            long sum4 = carry3 + (long) limbs[4];
            limbs[4] = (uint) sum4;
            long carry4 = sum4 >> 32;
            long sum5 = carry4 + (long) limbs[5];
            limbs[5] = (uint) sum5;
            carry3 = sum5 >> 32;
        }
        long sum6 = carry3 + ((long) limbs[6] - 1L);
        limbs[6] = (uint) sum6;
        long carry6 = sum6 >> 32;
        long sum7 = carry6 + ((long) limbs[7] + 1L);
        limbs[7] = (uint) sum7;
    }

    /// <summary>
    /// Applies the negation of AddPrimeComplement's pattern (-1, +1, +1, -1 at limbs 0, 3, 6 and
    /// 7), so running both in turn restores the original limbs modulo 2^256.
    /// </summary>
    private static void SubtractPrimeComplement(uint[] limbs)
    {
        long sum0 = (long) limbs[0] - 1L;
        limbs[0] = (uint) sum0;
        long carry0 = sum0 >> 32;
        if (carry0 != 0L)
        {
            long sum1 = carry0 + (long) limbs[1];
            limbs[1] = (uint) sum1;
            long carry1 = sum1 >> 32;
            long sum2 = carry1 + (long) limbs[2];
            limbs[2] = (uint) sum2;
            carry0 = sum2 >> 32;
        }
        long sum3 = carry0 + ((long) limbs[3] + 1L);
        limbs[3] = (uint) sum3;
        long carry3 = sum3 >> 32;
        if (carry3 != 0L)
        {
            long sum4 = carry3 + (long) limbs[4];
            limbs[4] = (uint) sum4;
            long carry4 = sum4 >> 32;
            long sum5 = carry4 + (long) limbs[5];
            limbs[5] = (uint) sum5;
            carry3 = sum5 >> 32;
        }
        long sum6 = carry3 + ((long) limbs[6] + 1L);
        limbs[6] = (uint) sum6;
        long carry6 = sum6 >> 32;
        long sum7 = carry6 + ((long) limbs[7] - 1L);
        limbs[7] = (uint) sum7;
    }
}
