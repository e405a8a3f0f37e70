/// <summary>
/// Arithmetic on 384-bit values held as twelve 32-bit words, least significant first and reduced
/// against FieldPrime, with 24-word variants reduced against WidePrime. Each add, double or
/// conversion ends with one check. Either a carry out of the top word, or a top word of
/// uint.MaxValue followed by a full compare that finds the value not below FieldPrime, triggers
/// AddPInverse once. Multiply and Square fill a 24-word product through BlockMixer, and ReduceWide
/// folds its high half into twelve words, settling the leftover through AddSmall.
/// </summary>
internal sealed class P384Field
{
    public P384Field()
    {
    }

    internal static readonly uint[] FieldPrime = new uint[]
    {
        0xFFFFFFFFu, 0x00000000u, 0x00000000u, 0xFFFFFFFFu, 0xFFFFFFFEu, 0xFFFFFFFFu,
        0xFFFFFFFFu, 0xFFFFFFFFu, 0xFFFFFFFFu, 0xFFFFFFFFu, 0xFFFFFFFFu, 0xFFFFFFFFu
    };

    private static readonly uint[] WidePrime = new uint[]
    {
        0x00000001u, 0xFFFFFFFEu, 0x00000000u, 0x00000002u, 0x00000000u, 0xFFFFFFFEu,
        0x00000000u, 0x00000002u, 0x00000001u, 0x00000000u, 0x00000000u, 0x00000000u,
        0xFFFFFFFEu, 0x00000001u, 0x00000000u, 0xFFFFFFFEu, 0xFFFFFFFDu, 0xFFFFFFFFu,
        0xFFFFFFFFu, 0xFFFFFFFFu, 0xFFFFFFFFu, 0xFFFFFFFFu, 0xFFFFFFFFu, 0xFFFFFFFFu
    };

    private static readonly uint[] WidePrimeInverse = new uint[]
    {
        0xFFFFFFFFu, 0x00000001u, 0xFFFFFFFFu, 0xFFFFFFFDu, 0xFFFFFFFFu, 0x00000001u,
        0xFFFFFFFFu, 0xFFFFFFFDu, 0xFFFFFFFEu, 0xFFFFFFFFu, 0xFFFFFFFFu, 0xFFFFFFFFu,
        0x00000001u, 0xFFFFFFFEu, 0xFFFFFFFFu, 0x00000001u, 0x00000002u
    };

    public static void AddMod(uint[] x, uint[] y, uint[] z)
    {
        // The z[11] test skips the full compare when the top word is below uint.MaxValue:
        // FieldPrime's top word is uint.MaxValue, so z is then already smaller.
        if (ArrayFactory.Add(12, x, y, z) != 0u || (z[11] == uint.MaxValue && ArrayFactory.GreaterOrEqual(12, z, FieldPrime)))
        {
            AddPInverse(z);
        }
    }

    public static void AddModOrder(uint[] xx, uint[] yy, uint[] zz)
    {
        if (ArrayFactory.Add(24, xx, yy, zz) != 0u || (zz[23] == uint.MaxValue && ArrayFactory.GreaterOrEqual(24, zz, WidePrime)))
        {
            // The correction touches only the low WidePrimeInverse.Length words; a carry out of
            // them is rippled from that word upward.
            if (ArrayFactory.AddTo(WidePrimeInverse.Length, WidePrimeInverse, zz) != 0u)
            {
                ArrayFactory.IncrementAt(24, zz, WidePrimeInverse.Length);
            }
        }
    }

    public static void SubtractMod(uint[] x, uint[] z)
    {
        if (ArrayFactory.Increment(12, x, z) != 0u || (z[11] == uint.MaxValue && ArrayFactory.GreaterOrEqual(12, z, FieldPrime)))
        {
            AddPInverse(z);
        }
    }

    public static uint[] FromBytes(BigNumber value)
    {
        uint[] z = ArrayFactory.FromBigNumber(384, value);
        if (z[11] == uint.MaxValue && ArrayFactory.GreaterOrEqual(12, z, FieldPrime))
        {
            ArrayFactory.SubtractFrom(12, FieldPrime, z);
        }
        return z;
    }

    public static void HalveMod(uint[] x, uint[] z)
    {
        // Even values just shift right. Odd ones first add FieldPrime, and the carry from that
        // 385-bit sum becomes the new top bit.
        if ((x[0] & 1u) == 0u)
        {
            ArrayFactory.ShiftDownBit(12, x, 0u, z);
            return;
        }
        uint carry = ArrayFactory.Add(12, x, FieldPrime, z);
        ArrayFactory.ShiftDownBitInPlace(12, z, carry);
    }

    public static void Negate(uint[] x, uint[] z)
    {
        FieldHelper2.Invert(FieldPrime, x, z);
    }

    public static int IsZero(uint[] x)
    {
        uint bits = 0u;
        for (int i = 0; i < 12; i++)
        {
            bits |= x[i];
        }
        // This test avoids branching on the value. It ORs all the words, then folds the top bit
        // down so the result is non-negative as an int. (bits - 1) >> 31 then gives -1 for zero
        // and 0 otherwise: bits 5 becomes 3 and 2 >> 31 = 0, while bits 0 gives -1 >> 31 = -1.
        bits = (bits >> 1) | (bits & 1u);
        return ((int)bits - 1) >> 31;
    }

    public static void Multiply(uint[] x, uint[] y, uint[] z)
    {
        // Allocates a fresh 24-word product buffer on each call; MultiplyWithTemp takes the buffer
        // from the caller instead.
        uint[] tt = ArrayFactory.Create(24);
        BlockMixer.MixBlock(x, y, tt);
        ReduceWide(tt, z);
    }

    public static void MultiplyWithTemp(uint[] x, uint[] y, uint[] z, uint[] tt)
    {
        BlockMixer.MixBlock(x, y, tt);
        ReduceWide(tt, z);
    }

    public static void NormalizeOrZero(uint[] x, uint[] z)
    {
        // Computes FieldPrime - x. Zero input writes FieldPrime - FieldPrime instead, so zero maps
        // to zero rather than to FieldPrime.
        if (IsZero(x) != 0)
        {
            ArrayFactory.Subtract(12, FieldPrime, FieldPrime, z);
            return;
        }
        ArrayFactory.Subtract(12, FieldPrime, x, z);
    }

    public static void RandomElement(RandomSource3 random, uint[] z)
    {
        byte[] bytes = new byte[48];
        // Rejection sampling: each try reads 48 random bytes as twelve little-endian words and
        // retries until the value is below FieldPrime.
        do
        {
            random.NextBytes(bytes);
            EndianBitConverter.ReadUInt32RangeLittleEndian(bytes, 0, z, 0, 12);
        }
        while (ArrayFactory.LessThan(12, z, FieldPrime) == 0);
    }

    public static void RandomNonZeroElement(RandomSource3 random, uint[] z)
    {
        do
        {
            RandomElement(random, z);
        }
        while (IsZero(z) != 0);
    }

    public static void ReduceWide(uint[] xx, uint[] z)
    {
        long xx16 = xx[16];
        long xx17 = xx[17];
        long xx18 = xx[18];
        long xx19 = xx[19];
        long xx20 = xx[20];
        long xx21 = xx[21];
        long xx22 = xx[22];
        long xx23 = xx[23];

        // The -1 in t0 reaches z[0], z[1], z[3] and z[4] as -1, +1, -1, -1. The c++ before
        // AddSmall undoes it, because AddSmall adds the final carry in the +, -, +, + pattern on
        // those same words, so the total is unchanged.
        long t0 = xx[12] + xx20 - 1L;
        long t1 = xx[13] + xx22;
        long t2 = xx[14] + xx22 + xx23;
        long t3 = xx[15] + xx23;
        long t4 = xx17 + xx21;
        long t5 = xx21 - xx23;
        long t6 = xx22 - xx23;
        long t7 = t0 + t5;

        long c = 0L;
        c += xx[0] + t7;
        // Each step keeps the low 32 bits and shifts the signed accumulator right, so borrows as
        // well as carries move into the next word.
        z[0] = (uint)c; c >>= 32;
        c += xx[1] + xx23 - t0 + t1;
        z[1] = (uint)c; c >>= 32;
        c += xx[2] - xx21 - t1 + t2;
        z[2] = (uint)c; c >>= 32;
        c += xx[3] - t2 + t3 + t7;
        z[3] = (uint)c; c >>= 32;
        c += xx[4] + xx16 + xx21 + t1 - t3 + t7;
        z[4] = (uint)c; c >>= 32;
        c += xx[5] - xx16 + t1 + t2 + t4;
        z[5] = (uint)c; c >>= 32;
        c += xx[6] + xx18 - xx17 + t2 + t3;
        z[6] = (uint)c; c >>= 32;
        c += xx[7] + xx16 + xx19 - xx18 + t3;
        z[7] = (uint)c; c >>= 32;
        c += xx[8] + xx16 + xx17 + xx20 - xx19;
        z[8] = (uint)c; c >>= 32;
        c += xx[9] + xx18 - xx20 + t4;
        z[9] = (uint)c; c >>= 32;
        c += xx[10] + xx18 + xx19 - t5 + t6;
        z[10] = (uint)c; c >>= 32;
        c += xx[11] + xx19 + xx20 - t6;
        z[11] = (uint)c; c >>= 32;

        c++;
        AddSmall((uint)c, z);
    }

    public static void AddSmall(uint x, uint[] z)
    {
        long c = 0L;
        if (x != 0u)
        {
            long value = x;
            c += z[0] + value;
            z[0] = (uint)c; c >>= 32;
            c += z[1] - value;
            z[1] = (uint)c; c >>= 32;
            // Word 2 takes no share of x, so it is touched only when a carry or borrow is pending.
            if (c != 0L)
            {
                c += z[2];
                z[2] = (uint)c; c >>= 32;
            }
            c += z[3] + value;
            z[3] = (uint)c; c >>= 32;
            c += z[4] + value;
            z[4] = (uint)c; c >>= 32;
        }
        if ((c != 0L && ArrayFactory.IncrementAt(12, z, 5) != 0u) || (z[11] == uint.MaxValue && ArrayFactory.GreaterOrEqual(12, z, FieldPrime)))
        {
            AddPInverse(z);
        }
    }

    public static void Square(uint[] x, uint[] z)
    {
        uint[] tt = ArrayFactory.Create(24);
        BlockMixer.MixBlockInPlace(x, tt);
        ReduceWide(tt, z);
    }

    public static void SquareInto(uint[] x, uint[] z, uint[] tt)
    {
        BlockMixer.MixBlockInPlace(x, tt);
        ReduceWide(tt, z);
    }

    public static void SquareRepeated(uint[] x, int n, uint[] z)
    {
        uint[] tt = ArrayFactory.Create(24);
        BlockMixer.MixBlockInPlace(x, tt);
        ReduceWide(tt, z);
        // The first squaring happens before the loop, so n values of 1 or more give n squarings,
        // and n of 0 or less still gives one. For example, n = 3 runs the loop twice.
        while (--n > 0)
        {
            BlockMixer.MixBlockInPlace(z, tt);
            ReduceWide(tt, z);
        }
    }

    public static void SquareRepeatedWithTemp(uint[] x, int n, uint[] z, uint[] tt)
    {
        BlockMixer.MixBlockInPlace(x, tt);
        ReduceWide(tt, z);
        while (--n > 0)
        {
            BlockMixer.MixBlockInPlace(z, tt);
            ReduceWide(tt, z);
        }
    }

    public static void ConditionalSubtractP(uint[] x, uint[] y, uint[] z)
    {
        if (ArrayFactory.Subtract(12, x, y, z) != 0)
        {
            SubtractPInverse(z);
        }
    }

    public static void ConditionalAddOrder(uint[] xx, uint[] yy, uint[] zz)
    {
        // The correction is subtracted from the low words only when the 24-word subtraction
        // borrows, and a further borrow is taken from word WidePrimeInverse.Length upward.
        if (ArrayFactory.Subtract(24, xx, yy, zz) != 0 && ArrayFactory.SubtractFrom(WidePrimeInverse.Length, WidePrimeInverse, zz) != 0)
        {
            ArrayFactory.DecrementAt(24, zz, WidePrimeInverse.Length);
        }
    }

    public static void DoubleMod(uint[] x, uint[] z)
    {
        if (ArrayFactory.ShiftUpBit(12, x, 0u, z) != 0u || (z[11] == uint.MaxValue && ArrayFactory.GreaterOrEqual(12, z, FieldPrime)))
        {
            AddPInverse(z);
        }
    }

    private static void AddPInverse(uint[] z)
    {
        // Adjusts words 0, 1, 3 and 4 by +1, -1, +1 and +1, and touches word 2 only when a carry
        // is pending. Any carry left after word 4 is rippled from word 5 upward.
        long c = z[0] + 1L;
        z[0] = (uint)c; c >>= 32;
        c += z[1] - 1L;
        z[1] = (uint)c; c >>= 32;
        if (c != 0L)
        {
            c += z[2];
            z[2] = (uint)c; c >>= 32;
        }
        c += z[3] + 1L;
        z[3] = (uint)c; c >>= 32;
        c += z[4] + 1L;
        z[4] = (uint)c; c >>= 32;
        if (c != 0L)
        {
            ArrayFactory.IncrementAt(12, z, 5);
        }
    }

    private static void SubtractPInverse(uint[] z)
    {
        // Mirrors AddPInverse: the same words move by -1, +1, -1 and -1, and a final borrow is
        // taken from word 5 upward.
        long c = z[0] - 1L;
        z[0] = (uint)c; c >>= 32;
        c += z[1] + 1L;
        z[1] = (uint)c; c >>= 32;
        if (c != 0L)
        {
            c += z[2];
            z[2] = (uint)c; c >>= 32;
        }
        c += z[3] - 1L;
        z[3] = (uint)c; c >>= 32;
        c += z[4] - 1L;
        z[4] = (uint)c; c >>= 32;
        if (c != 0L)
        {
            ArrayFactory.DecrementAt(12, z, 5);
        }
    }
}
