/// <summary>
/// Arithmetic on field elements stored as six 32-bit words, least significant first, with a
/// twelve-word form for unreduced products. Multiply and Square build the twelve-word result
/// through ElementArrays and hand it to ReduceWide. Sums and reductions are corrected by
/// AddModulusComplement after a carry, or when the top word is all ones and eiot holds against
/// PrimeModulus. Wide add and subtract correct with WideModulus and WideModulusComplement. Results
/// go into a caller-supplied array.
/// </summary>
internal sealed class FieldElementOps
{
    internal static readonly uint[] PrimeModulus = new uint[]
    {
        0xFFFFFFFFU, 0xFFFFFFFFU, 0xFFFFFFFEU, 0xFFFFFFFFU, 0xFFFFFFFFU, 0xFFFFFFFFU
    };

    private static readonly uint[] WideModulus = new uint[]
    {
        1U, 0U, 2U, 0U, 1U, 0U, 0xFFFFFFFEU, 0xFFFFFFFFU, 0xFFFFFFFDU, 0xFFFFFFFFU, 0xFFFFFFFFU, 0xFFFFFFFFU
    };

    private static readonly uint[] WideModulusComplement = new uint[]
    {
        0xFFFFFFFFU, 0xFFFFFFFFU, 0xFFFFFFFDU, 0xFFFFFFFFU, 0xFFFFFFFEU, 0xFFFFFFFFU, 0x00000001U, 0x00000000U, 0x00000002U
    };

    public static void Add(uint[] x, uint[] y, uint[] z)
    {
        if (ElementArrays.eiop(x, y, z) != 0
            || (z[5] == 0xFFFFFFFFU) && ElementArrays.eiot(z, PrimeModulus))
        {
            AddModulusComplement(z);
        }
    }

    public static void AddWide(uint[] xx, uint[] yy, uint[] zz)
    {
        if (ArrayOps.cefj(12, xx, yy, zz) != 0
            || (zz[11] == 0xFFFFFFFFU) && ArrayOps.cefr(12, zz, WideModulus))
        {
            if (ArrayOps.cefj(WideModulusComplement.Length, WideModulusComplement, zz) != 0)
            {
                ArrayOps.cefm(12, zz, WideModulusComplement.Length);
            }
        }
    }

    public static void AddInPlace(uint[] x, uint[] z)
    {
        if (ArrayOps.cefl(6, x, z) != 0
            || (z[5] == 0xFFFFFFFFU) && ElementArrays.eiot(z, PrimeModulus))
        {
            AddModulusComplement(z);
        }
    }

    public static uint[] FromBigNumber(BigNumber2 x)
    {
        uint[] z = ArrayOps.cefj(192, x);
        if ((z[5] == 0xFFFFFFFFU) && ElementArrays.eiot(z, PrimeModulus))
        {
            ElementArrays.eiou(PrimeModulus, z);
        }
        return z;
    }

    /// <summary>
    /// An even x goes straight to cefj. An odd x is first combined with PrimeModulus by eiop, whose
    /// return is passed to cefk as the carry.
    /// </summary>
    public static void Halve(uint[] x, uint[] z)
    {
        if ((x[0] & 1) == 0)
        {
            ArrayOps.cefj(6, x, 0U, z);
        }
        else
        {
            uint carry = ElementArrays.eiop(x, PrimeModulus, z);
            ArrayOps.cefk(6, z, carry);
        }
    }

    public static void Invert(uint[] x, uint[] z)
    {
        FieldInverter.doaf(PrimeModulus, x, z);
    }

    /// <summary>
    /// Returns -1 when all six words are 0 and 0 otherwise, without branching on the value.
    /// Shifting right and OR-ing bit 0 back in clears the top bit but keeps a non-zero value
    /// non-zero. So bits - 1 is negative only for 0, and the arithmetic shift by 31 spreads that
    /// sign. Example: 0 gives -1 &gt;&gt; 31 = -1; 0x80000000 becomes 0x40000000, and 0x3FFFFFFF
    /// &gt;&gt; 31 = 0.
    /// </summary>
    public static int IsZero(uint[] x)
    {
        uint bits = 0;
        for (int i = 0; i < 6; i++)
        {
            bits |= x[i];
        }

        bits = (bits >> 1) | (bits & 1);
        return (((int)bits) - 1) >> 31;
    }

    public static void Multiply(uint[] x, uint[] y, uint[] z)
    {
        uint[] tt = ElementArrays.eioq();
        ElementArrays.eios(x, y, tt);
        ReduceWide(tt, z);
    }

    public static void Subtract(uint[] xx, uint[] yy, uint[] zz)
    {
        if (ElementArrays.eior(xx, yy, zz) != 0
            || (zz[11] == 0xFFFFFFFFU) && ArrayOps.cefr(12, zz, WideModulus))
        {
            if (ArrayOps.cefj(WideModulusComplement.Length, WideModulusComplement, zz) != 0)
            {
                ArrayOps.cefm(12, zz, WideModulusComplement.Length);
            }
        }
    }

    public static void Negate(uint[] x, uint[] z)
    {
        if (IsZero(x) != 0)
        {
            ElementArrays.eiot(PrimeModulus, PrimeModulus, z);
        }
        else
        {
            ElementArrays.eiot(PrimeModulus, x, z);
        }
    }

    /// <summary>
    /// The 24 random bytes fill the six words, and draws repeat until cefs(6, z, PrimeModulus) is
    /// non-zero, so the number of draws is not fixed.
    /// </summary>
    public static void RandomElement(RandomSource random, uint[] z)
    {
        byte[] bytes = new byte[24];
        do
        {
            random.NextBytes(bytes);
            ByteWordConverter.bxnj(bytes, 0, z, 0, 6);
        }
        while (ArrayOps.cefs(6, z, PrimeModulus) == 0);
    }

    /// <summary>
    /// Redraws whenever IsZero returns -1, so zero is never returned.
    /// </summary>
    public static void RandomNonZero(RandomSource random, uint[] z)
    {
        do
        {
            RandomElement(random, z);
        }
        while (IsZero(z) != 0);
    }

    /// <summary>
    /// Folds the high words xx[6..11] into six words using 64-bit accumulators, with tmp carrying
    /// 32 bits at a time. Tracing acc0 and acc1: word 0 gets xx[0]+xx[6]+xx[10], and word 1 gets
    /// xx[1]+xx[7]+xx[11]. Word 2 gets xx[2]+xx[6]+xx[8]+xx[10], and word 3 gets
    /// xx[3]+xx[7]+xx[9]+xx[11]. Word 4 gets xx[4]+xx[8]+xx[10], and word 5 gets
    /// xx[5]+xx[9]+xx[11].
    /// </summary>
    public static void ReduceWide(uint[] xx, uint[] z)
    {
        ulong prod15 = xx[6], prod16 = xx[7], prod17 = xx[8], prod18 = xx[9], prod19 = xx[10], prod20 = xx[11];

        ulong acc0 = prod15 + prod19;
        ulong acc1 = prod16 + prod20;

        ulong tmp = 0;
        tmp += xx[0] + acc0;
        uint out0 = (uint)tmp;
        tmp >>= 32;
        tmp += xx[1] + acc1;
        z[1] = (uint)tmp;
        tmp >>= 32;

        acc0 += prod17;
        acc1 += prod18;
        tmp += xx[2] + acc0;
        ulong out2 = (uint)tmp;
        tmp >>= 32;
        tmp += xx[3] + acc1;
        z[3] = (uint)tmp;
        tmp >>= 32;

        acc0 -= prod15;
        acc1 -= prod16;
        tmp += xx[4] + acc0;
        z[4] = (uint)tmp;
        tmp >>= 32;
        tmp += xx[5] + acc1;
        z[5] = (uint)tmp;
        tmp >>= 32;

        // Words 0 and 2 were held back so the carry out of word 5 can be added at both, the same
        // two positions AddModulusComplement uses.
        out2 += tmp;

        tmp += out0;
        z[0] = (uint)tmp;
        tmp >>= 32;
        if (tmp != 0)
        {
            tmp += z[1];
            z[1] = (uint)tmp;
            out2 += tmp >> 32;
        }

        z[2] = (uint)out2;
        tmp = out2 >> 32;

        // A carry left after word 2 goes to cefm(6, z, 3). When that returns non-zero, or the top
        // word is all ones and eiot holds, one AddModulusComplement follows.
        if ((tmp != 0 && ArrayOps.cefm(6, z, 3) != 0) || ((z[5] == 0xFFFFFFFFU) && ElementArrays.eiot(z, PrimeModulus)))
        {
            AddModulusComplement(z);
        }
    }

    /// <summary>
    /// Adds x at word 0 and again at word 2, then corrects as ReduceWide does; x = 0 skips the
    /// additions but still runs the correction.
    /// </summary>
    public static void AddSmall(uint x, uint[] z)
    {
        ulong tmp = 0;
        if (x != 0)
        {
            tmp += (ulong)z[0] + x;
            z[0] = (uint)tmp;
            tmp >>= 32;
            if (tmp != 0)
            {
                tmp += z[1];
                z[1] = (uint)tmp;
                tmp >>= 32;
            }

            tmp += (ulong)z[2] + x;
            z[2] = (uint)tmp;
            tmp >>= 32;
        }

        if ((tmp != 0 && ArrayOps.cefm(6, z, 3) != 0) || ((z[5] == 0xFFFFFFFFU) && ElementArrays.eiot(z, PrimeModulus)))
        {
            AddModulusComplement(z);
        }
    }

    public static void Square(uint[] x, uint[] z)
    {
        uint[] tt = ElementArrays.eioq();
        ElementArrays.eior(x, tt);
        ReduceWide(tt, z);
    }

    /// <summary>
    /// The first squaring happens before the loop, so n = 3 squares three times, and n = 0 or 1
    /// squares once.
    /// </summary>
    public static void SquareRepeated(uint[] x, int n, uint[] z)
    {
        uint[] tt = ElementArrays.eioq();
        ElementArrays.eior(x, tt);
        ReduceWide(tt, z);

        while (--n > 0)
        {
            ElementArrays.eior(z, tt);
            ReduceWide(tt, z);
        }
    }

    public static void ConditionalDecrement(uint[] x, uint[] y, uint[] z)
    {
        if (ElementArrays.eiot(x, y, z) != 0)
        {
            SubtractModulusComplement(z);
        }
    }

    public static void SubtractWide(uint[] xx, uint[] yy, uint[] zz)
    {
        if (ArrayOps.cefo(12, xx, yy, zz) != 0 && ArrayOps.cefu(WideModulusComplement.Length, WideModulusComplement, zz) != 0)
        {
            ArrayOps.cefj(12, zz, WideModulusComplement.Length);
        }
    }

    public static void Reduce(uint[] x, uint[] z)
    {
        if (ArrayOps.cefk(6, x, 0U, z) != 0
            || (z[5] == 0xFFFFFFFFU) && ElementArrays.eiot(z, PrimeModulus))
        {
            AddModulusComplement(z);
        }
    }

    /// <summary>
    /// Adds 1 at word 0 and 1 at word 2, that is 2^64 + 1. Carries go into word 1, and past word 2
    /// into cefm from word 3.
    /// </summary>
    private static void AddModulusComplement(uint[] z)
    {
        long tmp = (long)z[0] + 1;
        z[0] = (uint)tmp;
        tmp >>= 32;
        if (tmp != 0)
        {
            tmp += z[1];
            z[1] = (uint)tmp;
            tmp >>= 32;
        }

        tmp += (long)z[2] + 1;
        z[2] = (uint)tmp;
        tmp >>= 32;
        if (tmp != 0)
        {
            ArrayOps.cefm(6, z, 3);
        }
    }

    /// <summary>
    /// Mirror of AddModulusComplement: subtracts 1 at words 0 and 2. A borrow leaves the signed tmp
    /// at -1 after the shift, which is then added into the next word.
    /// </summary>
    private static void SubtractModulusComplement(uint[] z)
    {
        long tmp = (long)z[0] - 1;
        z[0] = (uint)tmp;
        tmp >>= 32;
        if (tmp != 0)
        {
            tmp += z[1];
            z[1] = (uint)tmp;
            tmp >>= 32;
        }

        tmp += (long)z[2] - 1;
        z[2] = (uint)tmp;
        tmp >>= 32;
        if (tmp != 0)
        {
            ArrayOps.cefj(6, z, 3);
        }
    }
}
