/// <summary>
/// Modular arithmetic on 256-bit values stored as eight 32-bit words, least significant first, and
/// reduced against PrimeWords, plus sixteen-word accumulators reduced against WidePrimeWords.
/// Results go into arrays the caller supplies. Whenever an add, double or fold carries past 256
/// bits or lands at or above the modulus, the result is corrected through AddWordTo with 977.
/// Products and squares pass through a sixteen-word buffer that ReduceWide folds back to eight
/// words.
/// </summary>
internal sealed class FieldArithmetic
{
    /// <summary>
    /// The top word is all ones, so a value at or above the modulus must have z[7] equal to
    /// uint.MaxValue. For that reason every reduction tests z[7] before it runs the full
    /// comparison.
    /// </summary>
    internal static readonly uint[] PrimeWords = new uint[] { 4294966319u, 4294967294u, 4294967295u, 4294967295u, 4294967295u, 4294967295u, 4294967295u, 4294967295u };
    private static readonly uint[] WidePrimeWords = new uint[] { 954529u, 1954u, 1u, 0u, 0u, 0u, 0u, 0u, 4294965342u, 4294967293u, 4294967295u, 4294967295u, 4294967295u, 4294967295u, 4294967295u, 4294967295u };
    private static readonly uint[] WidePrimeComplement = new uint[] { 4294012767u, 4294965341u, 4294967294u, 4294967295u, 4294967295u, 4294967295u, 4294967295u, 4294967295u, 1953u, 2u };

    public static void AddMod(uint[] x, uint[] y, uint[] z)
    {
        if (ArrayCopier.Add(x, y, z) != 0u || (z[7] == uint.MaxValue && ArrayCopier.GreaterOrEqual(z, PrimeWords)))
        {
            ArrayOps.AddWordTo(8, 977u, z);
        }
    }

    public static void AddWideModulus(uint[] xx, uint[] yy, uint[] zz)
    {
        if (ArrayOps.Add(16, xx, yy, zz) != 0u || (zz[15] == uint.MaxValue && ArrayOps.GreaterOrEqual(16, zz, WidePrimeWords)))
        {
            if (ArrayOps.AddTo(WidePrimeComplement.Length, WidePrimeComplement, zz) != 0u)
            {
                ArrayOps.IncrementAt(16, zz, WidePrimeComplement.Length);
            }
        }
    }

    public static void Normalize(uint[] x, uint[] z)
    {
        if (ArrayOps.Increment(8, x, z) != 0u || (z[7] == uint.MaxValue && ArrayCopier.GreaterOrEqual(z, PrimeWords)))
        {
            ArrayOps.AddWordTo(8, 977u, z);
        }
    }

    public static uint[] FromEncodedInteger(BigNumber2 value)
    {
        uint[] z = ArrayOps.FromBigNumber(256, value);
        // Any 256-bit value is below twice the modulus, so one subtraction is enough.
        if (z[7] == uint.MaxValue && ArrayCopier.GreaterOrEqual(z, PrimeWords))
        {
            ArrayCopier.SubtractFrom(PrimeWords, z, 0);
        }
        return z;
    }

    public static void Halve(uint[] x, uint[] z)
    {
        // An even x halves with a plain one-bit right shift.
        if ((x[0] & 1u) == 0u)
        {
            ArrayOps.ShiftDownBit(8, x, 0u, z);
            return;
        }
        // Adding the odd modulus makes an odd x even without changing its residue, and the carry
        // is shifted in as the new top bit. For example, x = 1 gives (modulus + 1) / 2.
        uint carry = ArrayCopier.Add(x, PrimeWords, z);
        ArrayOps.ShiftDownBitInPlace(8, z, carry);
    }

    public static void Negate(uint[] x, uint[] z)
    {
        FieldInverter.Invert(PrimeWords, x, z);
    }

    public static int IsZero(uint[] x)
    {
        uint bits = 0u;
        for (int i = 0; i < 8; i++)
        {
            bits |= x[i];
        }
        // Branch-free zero test that returns -1 for zero and 0 otherwise. Folding bit 0 into the
        // shifted word keeps it nonzero but clears bit 31, so bits - 1 is negative only for 0. For
        // example, 0x80000000 becomes 0x40000000, and 0x3FFFFFFF >> 31 is 0.
        bits = (bits >> 1) | (bits & 1u);
        return ((int)bits - 1) >> 31;
    }

    public static void MultiplyMod(uint[] x, uint[] y, uint[] z)
    {
        uint[] wide = ArrayCopier.CreateWide();
        ArrayCopier.Multiply(x, y, wide);
        ReduceWide(wide, z);
    }

    public static void MultiplyModWithScratch(uint[] x, uint[] y, uint[] z, uint[] wide)
    {
        ArrayCopier.Multiply(x, y, wide);
        ReduceWide(wide, z);
    }

    public static void SubtractMod(uint[] x, uint[] y, uint[] zz)
    {
        if (ArrayCopier.MultiplyAddTo(x, y, zz) != 0u || (zz[15] == uint.MaxValue && ArrayOps.GreaterOrEqual(16, zz, WidePrimeWords)))
        {
            if (ArrayOps.AddTo(WidePrimeComplement.Length, WidePrimeComplement, zz) != 0u)
            {
                ArrayOps.IncrementAt(16, zz, WidePrimeComplement.Length);
            }
        }
    }

    public static void NegateIfOdd(uint[] x, uint[] z)
    {
        // Computes modulus minus x. A zero input gives modulus minus modulus, which is 0, so the
        // result stays below the modulus.
        if (IsZero(x) != 0)
        {
            ArrayCopier.Subtract(PrimeWords, PrimeWords, z);
            return;
        }
        ArrayCopier.Subtract(PrimeWords, x, z);
    }

    public static void RandomElement(RandomSource random, uint[] z)
    {
        byte[] bytes = new byte[32];
        // Rejection sampling: 32 random bytes become eight words, and the draw repeats until the
        // value is below the modulus.
        do
        {
            random.NextBytes(bytes);
            ByteWordConverter.ToUInt32LittleEndian(bytes, 0, z, 0, 8);
        }
        while (ArrayOps.LessThan(8, z, PrimeWords) == 0);
    }

    public static void RandomNonZeroElement(RandomSource random, uint[] z)
    {
        do
        {
            RandomElement(random, z);
        }
        while (IsZero(z) != 0);
    }

    public static void ReduceWide(uint[] xx, uint[] z)
    {
        // Folds the upper eight words of xx onto the lower eight with the 977 constant, then folds
        // the returned 64-bit carry the same way.
        ulong carry = ArrayCopier.MultiplyAddWords(977u, xx, 8, xx, 0, z, 0);
        if (ArrayCopier.MultiplyDoubleWordAdd(977u, carry, z, 0) != 0u || (z[7] == uint.MaxValue && ArrayCopier.GreaterOrEqual(z, PrimeWords)))
        {
            ArrayOps.AddWordTo(8, 977u, z);
        }
    }

    public static void FromUInt(uint x, uint[] z)
    {
        // z is read as well as written: a nonzero x is folded into z's existing value, and the
        // correction still runs if z alone reaches the modulus.
        if ((x != 0u && ArrayCopier.MultiplyWordAdd(977u, x, z, 0) != 0u) || (z[7] == uint.MaxValue && ArrayCopier.GreaterOrEqual(z, PrimeWords)))
        {
            ArrayOps.AddWordTo(8, 977u, z);
        }
    }

    public static void Square(uint[] x, uint[] z)
    {
        uint[] wide = ArrayCopier.CreateWide();
        ArrayCopier.Square(x, wide);
        ReduceWide(wide, z);
    }

    public static void SquareWithScratch(uint[] x, uint[] z, uint[] wide)
    {
        ArrayCopier.Square(x, wide);
        ReduceWide(wide, z);
    }

    public static void SquareRepeated(uint[] x, int count, uint[] z)
    {
        uint[] wide = ArrayCopier.CreateWide();
        ArrayCopier.Square(x, wide);
        ReduceWide(wide, z);
        // The first squaring happens before the loop. So count = 3 squares three times, and a
        // count of 1 or less still squares once.
        while (--count > 0)
        {
            ArrayCopier.Square(z, wide);
            ReduceWide(wide, z);
        }
    }

    public static void SquareRepeatedWithScratch(uint[] x, int count, uint[] z, uint[] wide)
    {
        ArrayCopier.Square(x, wide);
        ReduceWide(wide, z);
        while (--count > 0)
        {
            ArrayCopier.Square(z, wide);
            ReduceWide(wide, z);
        }
    }

    public static void Subtract(uint[] x, uint[] y, uint[] z)
    {
        // A borrow means y exceeded x; the result is then corrected through SubtractWordFrom with
        // 977.
        if (ArrayCopier.Subtract(x, y, z) != 0)
        {
            ArrayOps.SubtractWordFrom(8, 977u, z);
        }
    }

    public static void ConditionalAddModulus(uint[] xx, uint[] yy, uint[] zz)
    {
        // A borrow from the sixteen-word subtraction triggers subtracting the complement, and that
        // subtraction's own borrow propagates from word 10.
        if (ArrayOps.Subtract(16, xx, yy, zz) != 0 && ArrayOps.SubtractFrom(WidePrimeComplement.Length, WidePrimeComplement, zz) != 0)
        {
            ArrayOps.DecrementAt(16, zz, WidePrimeComplement.Length);
        }
    }

    public static void Double(uint[] x, uint[] z)
    {
        if (ArrayOps.ShiftUpBit(8, x, 0u, z) != 0u || (z[7] == uint.MaxValue && ArrayCopier.GreaterOrEqual(z, PrimeWords)))
        {
            ArrayOps.AddWordTo(8, 977u, z);
        }
    }
}
