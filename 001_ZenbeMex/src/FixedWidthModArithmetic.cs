/// <summary>
/// Arithmetic on five 32-bit limb values, least significant limb first, modulo FieldPrime, plus
/// several methods on ten-limb values checked against WideModulus. Most methods do a raw limb
/// operation through BigIntFactory or BitOps, then apply a correction with the constant 21389 when
/// there was a carry or the result may be at least FieldPrime. Multiplication and squaring write a
/// ten-limb product into a scratch array from BigIntFactory.bkty() and hand it to
/// ReduceWideProduct, which folds it back to five limbs. Results go into a caller-supplied array z,
/// except in DecodeFieldElement and IsZeroElement.
/// </summary>
internal sealed class FixedWidthModArithmetic
{
    /// <summary>
    /// The top three limbs are all ones, so any value whose limb 4 is below uint.MaxValue is
    /// already below FieldPrime; that is why the reductions compare against FieldPrime only when
    /// z[4] == uint.MaxValue.
    /// </summary>
    internal static readonly uint[] FieldPrime = new uint[5] { 4294945907u, 4294967294u, uint.MaxValue, uint.MaxValue, uint.MaxValue };

    /// <summary>
    /// Ten-limb bound for the double-width methods, compared only when z[9] is all ones;
    /// WideModulusComplement is the seven-limb value combined into z when the carry or that
    /// comparison fires.
    /// </summary>
    private static readonly uint[] WideModulus = new uint[10] { 457489321u, 42778u, 1u, 0u, 0u, 4294924518u, 4294967293u, uint.MaxValue, uint.MaxValue, uint.MaxValue };

    private static readonly uint[] WideModulusComplement = new uint[7] { 3837477975u, 4294924517u, 4294967294u, uint.MaxValue, uint.MaxValue, 42777u, 2u };

    public static void AddModular(uint[] x, uint[] y, uint[] z)
    {
        if (BigIntFactory.bktx(x, y, z) != 0 || (z[4] == uint.MaxValue && BigIntFactory.bkua(z, FieldPrime)))
        {
            BitOps.cefj(5, 21389u, z);
        }
    }

    public static void AddModularOrder(uint[] x, uint[] y, uint[] z)
    {
        if (BitOps.cefj(10, x, y, z) != 0 || (z[9] == uint.MaxValue && BitOps.cefr(10, z, WideModulus)))
        {
            if (BitOps.cefj(7, WideModulusComplement, z) != 0)
            {
                BitOps.cefm(10, z, 7);
            }
        }
    }

    public static void CopyNormalized(uint[] x, uint[] z)
    {
        if (BitOps.cefl(5, x, z) != 0 || (z[4] == uint.MaxValue && BigIntFactory.bkua(z, FieldPrime)))
        {
            BitOps.cefj(5, 21389u, z);
        }
    }

    public static uint[] DecodeFieldElement(BigNumber value)
    {
        uint[] x = BitOps.cefj(160, value);
        // bkuc with FieldPrime runs at most once, so the input is expected to fit in the 160 bits
        // requested from cefj.
        if (x[4] == uint.MaxValue && BigIntFactory.bkua(x, FieldPrime))
        {
            BigIntFactory.bkuc(FieldPrime, x);
        }
        return x;
    }

    public static void HalveModular(uint[] x, uint[] z)
    {
        // Even x goes straight to the final limb helper; odd x is first combined with the odd
        // FieldPrime through bktx, the call AddModular uses for addition, making the sum even, and
        // the returned carry word is handed to cefk so the bit above limb 4 is kept.
        if ((x[0] & 1u) == 0)
        {
            BitOps.cefj(5, x, 0u, z);
            return;
        }
        uint num = BigIntFactory.bktx(x, FieldPrime, z);
        BitOps.cefk(5, z, num);
    }

    public static void NegateModular(uint[] x, uint[] z)
    {
        FieldMath2.doaf(FieldPrime, x, z);
    }

    public static int IsZeroElement(uint[] x)
    {
        // Branch-free test returning -1 when every limb is zero and 0 otherwise. The shift-or
        // keeps num nonzero exactly when it was nonzero but clears bit 31, so num - 1 has bit 31
        // set only for num 0: num 0 gives 0xFFFFFFFF, which as an int shifted right by 31 is -1,
        // while num 1 gives 0.
        uint num = 0u;
        for (int i = 0; i < 5; i++)
        {
            num |= x[i];
        }
        num = (num >> 1) | (num & 1);
        return (int)(num - 1) >> 31;
    }

    public static void MultiplyModular(uint[] x, uint[] y, uint[] z)
    {
        uint[] array = BigIntFactory.bkty();
        BigIntFactory.bktz(x, y, array);
        ReduceWideProduct(array, z);
    }

    public static void SubtractModular(uint[] x, uint[] y, uint[] z)
    {
        if (BigIntFactory.bkub(x, y, z) != 0 || (z[9] == uint.MaxValue && BitOps.cefr(10, z, WideModulus)))
        {
            if (BitOps.cefj(7, WideModulusComplement, z) != 0)
            {
                BitOps.cefm(10, z, 7);
            }
        }
    }

    public static void NegateConditional(uint[] x, uint[] z)
    {
        if (IsZeroElement(x) != 0)
        {
            BigIntFactory.bkua(FieldPrime, FieldPrime, z);
        }
        else
        {
            BigIntFactory.bkua(FieldPrime, x, z);
        }
    }

    public static void FillRandomElement(RandomSource random, uint[] z)
    {
        byte[] array = new byte[20];
        // 20 bytes fill exactly five limbs; a fresh draw is taken until cefs against FieldPrime
        // returns nonzero.
        do
        {
            random.NextBytes(array);
            ByteConverter.bxnj(array, 0, z, 0, 5);
        }
        while (BitOps.cefs(5, z, FieldPrime) == 0);
    }

    public static void FillRandomNonZero(RandomSource random, uint[] z)
    {
        do
        {
            FillRandomElement(random, z);
        }
        while (IsZeroElement(z) != 0);
    }

    public static void ReduceWideProduct(uint[] xx, uint[] z)
    {
        // The upper limbs xx[5..9] are multiplied by 21389 and combined with the lower five into
        // z; the returned overflow word x is folded in once more by the same constant before the
        // usual final correction.
        ulong x = BigIntFactory.bktx(21389u, xx, 5, xx, 0, z, 0);
        if (BigIntFactory.bktx(21389u, x, z, 0) != 0 || (z[4] == uint.MaxValue && BigIntFactory.bkua(z, FieldPrime)))
        {
            BitOps.cefj(5, 21389u, z);
        }
    }

    public static void SetFromSmallScalar(uint x, uint[] z)
    {
        if ((x != 0 && BigIntFactory.bktx(21389u, x, z, 0) != 0) || (z[4] == uint.MaxValue && BigIntFactory.bkua(z, FieldPrime)))
        {
            BitOps.cefj(5, 21389u, z);
        }
    }

    public static void SquareModular(uint[] x, uint[] z)
    {
        uint[] tt = BigIntFactory.bkty();
        BigIntFactory.bkub(x, tt);
        ReduceWideProduct(tt, z);
    }

    public static void SquareRepeated(uint[] x, int n, uint[] z)
    {
        uint[] tt = BigIntFactory.bkty();
        // n counts squarings: n = 3 squares once here and twice in the loop, while n of 0 or less
        // still squares once because the loop pre-decrements.
        BigIntFactory.bkub(x, tt);
        ReduceWideProduct(tt, z);
        while (--n > 0)
        {
            BigIntFactory.bkub(z, tt);
            ReduceWideProduct(tt, z);
        }
    }

    public static void AddCheckedModular(uint[] x, uint[] y, uint[] z)
    {
        if (BigIntFactory.bkua(x, y, z) != 0)
        {
            BitOps.cefl(5, 21389u, z);
        }
    }

    public static void MultiplyOrderModular(uint[] x, uint[] y, uint[] z)
    {
        if (BitOps.cefo(10, x, y, z) != 0 && BitOps.cefu(7, WideModulusComplement, z) != 0)
        {
            BitOps.cefj(10, z, 7);
        }
    }

    public static void DoubleModular(uint[] x, uint[] z)
    {
        if (BitOps.cefk(5, x, 0u, z) != 0 || (z[4] == uint.MaxValue && BigIntFactory.bkua(z, FieldPrime)))
        {
            BitOps.cefj(5, 21389u, z);
        }
    }
}
