/// <summary>
/// Arithmetic modulo the 256-bit prime P, on little-endian arrays of eight 32-bit words, with
/// 16-word arrays for double-width values. P equals 2^256 − 2^32 − 977, so 2^256 leaves the small
/// remainder 2^32 + 977. A carry past 256 bits, or a result of at least P, is therefore corrected
/// by a small addition based on 977 rather than a full division. Products and squares are reduced
/// by ReduceWide; the WithTemp variants reuse a caller's 16-word buffer instead of allocating one.
/// </summary>
internal sealed class ModularFieldMath
{
    public ModularFieldMath()
    {
    }

    // p = 2^256 – 2^32 – 2^9 – 2^8 – 2^7 – 2^6 – 2^4 – 1
    internal static readonly uint[] P = new uint[]
    {
        0xFFFFFC2F, 0xFFFFFFFE, 0xFFFFFFFF, 0xFFFFFFFF,
        0xFFFFFFFF, 0xFFFFFFFF, 0xFFFFFFFF, 0xFFFFFFFF,
    };

    /// <summary>
    /// PExt is the 16-word limit that double-width sums are compared against. PExtInv is added when
    /// a sum reaches the limit or carries out of 16 words.
    /// </summary>
    private static readonly uint[] PExt = new uint[]
    {
        0x000E90A1, 0x000007A2, 0x00000001, 0x00000000,
        0x00000000, 0x00000000, 0x00000000, 0x00000000,
        0xFFFFF85E, 0xFFFFFFFD, 0xFFFFFFFF, 0xFFFFFFFF,
        0xFFFFFFFF, 0xFFFFFFFF, 0xFFFFFFFF, 0xFFFFFFFF,
    };

    private static readonly uint[] PExtInv = new uint[]
    {
        0xFFF16F5F, 0xFFFFF85D, 0xFFFFFFFE, 0xFFFFFFFF,
        0xFFFFFFFF, 0xFFFFFFFF, 0xFFFFFFFF, 0xFFFFFFFF,
        0x000007A1, 0x00000002,
    };

    public static void AddMod(uint[] x, uint[] y, uint[] z)
    {
        // P's top word is all ones, so a value of at least P must have z[7] at its maximum. Only
        // then is the full comparison needed.
        if (BigIntArithmetic.Add(x, y, z) != 0 || (z[7] == uint.MaxValue && BigIntArithmetic.IsGreaterOrEqual(z, P)))
            ArrayFactory.AddSmallTo(8, 977u, z);
    }

    public static void AddWideReduced(uint[] x, uint[] y, uint[] z)
    {
        // A carry out of 16 words, or a sum at or above PExt, adds PExtInv. Any carry from that
        // addition is propagated into the words above it.
        if (ArrayFactory.Add(16, x, y, z) != 0 || (z[15] ==
                uint.MaxValue && ArrayFactory.IsGreaterOrEqual(16, z, PExt)))
        {
            if (ArrayFactory.AddTo(PExtInv.Length, PExtInv, z) != 0)
                ArrayFactory.IncrementAt(16, z, PExtInv.Length);
        }
    }

    public static void Canonicalize(uint[] x, uint[] z)
    {
        // Writes x plus one to z, then applies the usual carry or at-least-P correction.
        if (ArrayFactory.Increment(8, x, z) != 0 || (z[7] == uint.MaxValue && BigIntArithmetic.IsGreaterOrEqual(z, P)))
            ArrayFactory.AddSmallTo(8, 977u, z);
    }

    public static uint[] DecodeFieldElement(BigNumber k)
    {
        uint[] array = ArrayFactory.FromBigNumber(256, k);
        // Subtracts P only once, so the result is below P only if the input was below 2P.
        if (array[7] == uint.MaxValue && BigIntArithmetic.IsGreaterOrEqual(array, P))
            BigIntArithmetic.SubtractFrom(P, array, 0);
        return array;
    }

    public static void HalveMod(uint[] x, uint[] z)
    {
        // When x is even, a right shift halves it. When x is odd, x + P is even, so it is shifted
        // with the carry brought in as the top bit. For example, with P 7 and x 3, (3 + 7) / 2 =
        // 5, and 2 * 5 = 10 ≡ 3.
        if ((x[0] & 1) == 0)
        {
            ArrayFactory.ShiftDownBit(8, x, 0u, z);
            return;
        }

        uint carry = BigIntArithmetic.Add(x, P, z);
        ArrayFactory.ShiftDownBitInPlace(8, z, carry);
    }

    public static void NegateMod(uint[] x, uint[] z)
    {
        FieldHelper2.Subtract(P, x, z);
    }

    public static int IsZero(uint[] x)
    {
        uint c = 0;
        for (int i = 0; i < 8; ++i)
            c |= x[i];

        // Folding the low bit into a right shift keeps c nonzero exactly when an input word was
        // nonzero, while clearing its top bit. Then c − 1 is negative only for c = 0, so the
        // result is −1 for zero and 0 otherwise, without branching on the value.
        c = (c >> 1) | (c & 1);
        return ((int)c - 1) >> 31;
    }

    public static void MultiplyMod(uint[] x, uint[] y, uint[] z)
    {
        uint[] t = BigIntArithmetic.CreateWide();
        BigIntArithmetic.Multiply(x, y, t);
        ReduceWide(t, z);
    }

    /// <summary>
    /// u takes the 16-word product and is overwritten.
    /// </summary>
    public static void MultiplyModWithTemp(uint[] x, uint[] y, uint[] z, uint[] u)
    {
        BigIntArithmetic.Multiply(x, y, u);
        ReduceWide(u, z);
    }

    public static void SubtractWideReduced(uint[] x, uint[] y, uint[] z)
    {
        // z receives MultiplyAddTo applied to x and y, followed by the same double-width
        // correction as AddWideReduced.
        if (BigIntArithmetic.MultiplyAddTo(x, y, z) != 0 || (z[15] ==
                uint.MaxValue && ArrayFactory.IsGreaterOrEqual(16, z, PExt)))
        {
            if (ArrayFactory.AddTo(PExtInv.Length, PExtInv, z) != 0)
                ArrayFactory.IncrementAt(16, z, PExtInv.Length);
        }
    }

    public static void NegateCanonical(uint[] x, uint[] z)
    {
        if (IsZero(x) != 0)
        {
            // For zero the result is P − P, which is 0, so zero stays in canonical form instead of
            // becoming P.
            BigIntArithmetic.Subtract(P, P, z);
            return;
        }

        BigIntArithmetic.Subtract(P, x, z);
    }

    public static void FillRandomElement(RandomSource3 w, uint[] z)
    {
        byte[] bs = new byte[32];

        do
        {
            w.NextBytes(bs);
            // Rejection sampling: 32 random bytes are read as eight little-endian words and drawn
            // again until the value is below P.
            EndianBitConverter.ReadUInt32RangeLittleEndian(bs, 0, z, 0, 8);
        } while (ArrayFactory.IsLessThan(8, z, P) == 0);
    }

    public static void FillRandomNonZeroElement(RandomSource3 w, uint[] z)
    {
        do
        {
            FillRandomElement(w, z);
        } while (IsZero(z) != 0);
    }

    public static void ReduceWide(uint[] xx, uint[] z)
    {
        // Folds the upper eight words into the lower eight using the multiplier 977. The returned
        // carry is folded again, and the final at-least-P correction follows.
        ulong cc = BigIntArithmetic.MultiplyAdd(977u, xx, 8, xx, 0, z, 0);
        if (BigIntArithmetic.MultiplyAdd(977u, cc, z, 0) != 0 || (z[7] == uint.MaxValue && BigIntArithmetic.IsGreaterOrEqual(z, P)))
            ArrayFactory.AddSmallTo(8, 977u, z);
    }

    public static void MultiplyBySmall(uint x, uint[] z)
    {
        // Folds an extra top word x into z. When x is zero, only the at-least-P check runs.
        if ((x != 0 && BigIntArithmetic.MultiplyAdd(977u, x, z, 0) != 0) || (z[7] == uint.MaxValue && BigIntArithmetic.IsGreaterOrEqual(z, P)))
            ArrayFactory.AddSmallTo(8, 977u, z);
    }

    public static void SquareMod(uint[] x, uint[] z)
    {
        uint[] t = BigIntArithmetic.CreateWide();
        BigIntArithmetic.Square(x, t);
        ReduceWide(t, z);
    }

    public static void SquareModWithTemp(uint[] x, uint[] z, uint[] u)
    {
        BigIntArithmetic.Square(x, u);
        ReduceWide(u, z);
    }

    public static void SquareRepeated(uint[] x, int n, uint[] z)
    {
        uint[] t = BigIntArithmetic.CreateWide();
        BigIntArithmetic.Square(x, t);
        ReduceWide(t, z);

        // Squares n times in all, and at least once even when n is 1 or less. For example, n = 3
        // gives x^8.
        while (--n > 0)
        {
            BigIntArithmetic.Square(z, t);
            ReduceWide(t, z);
        }
    }

    public static void SquareRepeatedWithTemp(uint[] x, int n, uint[] z, uint[] u)
    {
        BigIntArithmetic.Square(x, u);
        ReduceWide(u, z);

        while (--n > 0)
        {
            BigIntArithmetic.Square(z, u);
            ReduceWide(u, z);
        }
    }

    public static void SubtractWithCorrection(uint[] x, uint[] y, uint[] z)
    {
        // A borrow means the value wrapped by 2^256, so the small correction is subtracted to
        // bring it back modulo P.
        if (BigIntArithmetic.Subtract(x, y, z) != 0)
            ArrayFactory.SubtractSmallFrom(8, 977u, z);
    }

    public static void MultiplyWideReduced(uint[] x, uint[] y, uint[] z)
    {
        // This is a double-width subtraction. On a borrow, PExtInv is subtracted and the borrow is
        // propagated upward.
        if (ArrayFactory.Subtract(16, x, y, z) != 0 && ArrayFactory.SubtractFrom(PExtInv.Length, PExtInv, z) != 0)
            ArrayFactory.DecrementAt(16, z, PExtInv.Length);
    }

    public static void ReduceCarry(uint[] x, uint[] z)
    {
        // Shifting up one bit doubles x, and the same carry or at-least-P correction follows.
        if (ArrayFactory.ShiftUpBit(8, x, 0u, z) != 0 || (z[7] == uint.MaxValue && BigIntArithmetic.IsGreaterOrEqual(z, P)))
            ArrayFactory.AddSmallTo(8, 977u, z);
    }
}
