/// <summary>
/// Arithmetic over a 160-bit prime field stored as five 32-bit words.
/// </summary>
internal sealed class FieldArithmetic2
{
    /// <summary>
    /// Modular arithmetic over the 160-bit prime p held as five 32-bit words, least significant
    /// word first, with ten-word arrays for double-width values. From the words of Prime, p = 2^160
    /// − 2^32 − 21389, so 2^160 − p = 2^32 + 21389, and 21389 is the constant passed to the
    /// correction helpers whenever a result overflows 160 bits or reaches p. Multiply and Square
    /// form a ten-word product and rely on Reduce to fold it back below p. Inputs are expected to
    /// be already below p.
    /// </summary>
    public FieldArithmetic2()
    {
    }

    /// <summary>
    /// Low word 4294945907 is 2^32 − 21389, word 1 is 2^32 − 2 and the top three words are all
    /// ones.
    /// </summary>
    internal static readonly uint[] Prime = new uint[] { 4294945907u, 4294967294u, 4294967295u, 4294967295u, 4294967295u };

    private static readonly uint[] PrimeExt = new uint[] { 457489321u, 42778u, 1u, 0u, 0u, 4294924518u, 4294967293u, 4294967295u, 4294967295u, 4294967295u };

    private static readonly uint[] PrimeExtInverse = new uint[] { 3837477975u, 4294924517u, 4294967294u, 4294967295u, 4294967295u, 42777u, 2u };

    public static void Add(uint[] x, uint[] y, uint[] z)
    {
        // The ≥ p comparison runs only when the top word is all ones, because any smaller top word
        // already puts the value below p.
        if (UInt160Math.Add(x, y, z) != 0u || z[4] == uint.MaxValue && UInt160Math.GreaterOrEqual(z, Prime))
            ArrayFactory.AddWordTo(5, 21389u, z);
    }

    public static void AddWide(uint[] xx, uint[] yy, uint[] zz)
    {
        // The same carry-or-bound test as Add, on ten words against PrimeExt; PrimeExtInverse is
        // added to the low seven words, and a carry out of them is propagated from word seven
        // upward.
        if (ArrayFactory.Add(10, xx, yy, zz) != 0u || zz[9] == uint.MaxValue && ArrayFactory.GreaterOrEqual(10, zz, PrimeExt))
        {
            if (ArrayFactory.AddTo(PrimeExtInverse.Length, PrimeExtInverse, zz) != 0u)
                ArrayFactory.IncrementAt(10, zz, PrimeExtInverse.Length);
        }
    }

    public static void Double(uint[] x, uint[] z)
    {
        if (ArrayFactory.Increment(5, x, z) != 0u || z[4] == uint.MaxValue && UInt160Math.GreaterOrEqual(z, Prime))
            ArrayFactory.AddWordTo(5, 21389u, z);
    }

    public static uint[] Decode(BigNumber x)
    {
        // A value in [p, 2^160) is brought into range by one subtraction of p.
        uint[] z = ArrayFactory.FromBigNumber(160, x);
        if (z[4] == uint.MaxValue && UInt160Math.GreaterOrEqual(z, Prime))
            UInt160Math.SubtractFrom(Prime, z);
        return z;
    }

    public static void Halve(uint[] x, uint[] z)
    {
        // An even value is halved by a plain right shift.
        if ((x[0] & 1u) == 0u)
        {
            ArrayFactory.ShiftDownBit(5, x, 0u, z);
            return;
        }

        // For odd x, x + p is even because p is odd; the carry out of the sum is shifted back in
        // as the top bit. Example: x = 1 gives (1 + p) / 2.
        uint carry = UInt160Math.Add(x, Prime, z);
        ArrayFactory.ShiftDownBitInPlace(5, z, carry);
    }

    public static void Negate(uint[] x, uint[] z)
    {
        FieldHelper2.Invert(Prime, x, z);
    }

    public static int IsZero(uint[] x)
    {
        uint bits = 0u;
        for (int i = 0; i < 5; i++)
            bits |= x[i];

        // Folding the low bit into a right shift keeps a nonzero value nonzero but clears bit 31,
        // so (int)bits − 1 is negative only for zero. The arithmetic shift then yields −1 for zero
        // and 0 otherwise, without branching.
        bits = bits >> 1 | bits & 1u;
        return (int)bits - 1 >> 31;
    }

    public static void Multiply(uint[] x, uint[] y, uint[] z)
    {
        uint[] tt = UInt160Math.CreateExt();
        UInt160Math.MultiplyExt(x, y, tt);
        // The full 320-bit product is reduced modulo p.
        Reduce(tt, z);
    }

    public static void Subtract(uint[] xx, uint[] yy, uint[] zz)
    {
        if (UInt160Math.AddExt(xx, yy, zz) != 0u || zz[9] == uint.MaxValue && ArrayFactory.GreaterOrEqual(10, zz, PrimeExt))
        {
            if (ArrayFactory.AddTo(PrimeExtInverse.Length, PrimeExtInverse, zz) != 0u)
                ArrayFactory.IncrementAt(10, zz, PrimeExtInverse.Length);
        }
    }

    public static void NegateField(uint[] x, uint[] z)
    {
        // Zero maps to p − p = 0 rather than to p, so the result stays below p.
        if (IsZero(x) != 0)
        {
            UInt160Math.Subtract(Prime, Prime, z);
            return;
        }

        UInt160Math.Subtract(Prime, x, z);
    }

    public static void GenerateRandom(RandomSource3 random, uint[] z)
    {
        byte[] bytes = new byte[20];
        do
        {
            random.NextBytes(bytes);
            EndianBitConverter.ReadUInt32RangeLittleEndian(bytes, 0, z, 0, 5);
        }
        while (ArrayFactory.IsLessThan(5, z, Prime) == 0);
    }

    public static void GenerateNonZero(RandomSource3 random, uint[] z)
    {
        do
        {
            GenerateRandom(random, z);
        }
        while (IsZero(z) != 0);
    }

    public static void Reduce(uint[] xx, uint[] z)
    {
        // Folds the upper five words into the lower five using 2^160 ≡ 2^32 + 21389 (mod p); the
        // leftover carry is folded a second time before the final correction.
        ulong carry = UInt160Math.MulWordAddTo(21389u, xx, 5, xx, 0, z, 0);
        if (UInt160Math.Mul33DWordAdd(21389u, carry, z, 0) != 0u || z[4] == uint.MaxValue && UInt160Math.GreaterOrEqual(z, Prime))
            ArrayFactory.AddWordTo(5, 21389u, z);
    }

    public static void Normalize(uint x, uint[] z)
    {
        // Because && binds tighter than ||, the ≥ p check runs even when x is zero.
        if (x != 0u && UInt160Math.Mul33WordAdd(21389u, x, z, 0) != 0u || z[4] == uint.MaxValue && UInt160Math.GreaterOrEqual(z, Prime))
            ArrayFactory.AddWordTo(5, 21389u, z);
    }

    public static void Square(uint[] x, uint[] z)
    {
        uint[] tt = UInt160Math.CreateExt();
        UInt160Math.SquareExt(x, tt);
        Reduce(tt, z);
    }

    public static void SquareRepeated(uint[] x, int n, uint[] z)
    {
        uint[] tt = UInt160Math.CreateExt();
        UInt160Math.SquareExt(x, tt);
        Reduce(tt, z);

        // Performs n squarings in total, so n = 3 gives x^8; any n below 2 performs exactly one.
        while (--n > 0)
        {
            UInt160Math.SquareExt(z, tt);
            Reduce(tt, z);
        }
    }

    public static void ConditionalSubtract(uint[] x, uint[] y, uint[] z)
    {
        // On a borrow the correction helper is called so the difference is brought back into
        // range.
        if (UInt160Math.Subtract(x, y, z) != 0)
            ArrayFactory.SubtractWordFrom(5, 21389u, z);
    }

    public static void MultiplyWide(uint[] xx, uint[] yy, uint[] zz)
    {
        // On a borrow out of the ten-word difference, PrimeExtInverse is subtracted and a further
        // borrow is propagated from word seven.
        if (ArrayFactory.Subtract(10, xx, yy, zz) != 0 && ArrayFactory.SubtractFrom(PrimeExtInverse.Length, PrimeExtInverse, zz) != 0)
            ArrayFactory.DecrementAt(10, zz, PrimeExtInverse.Length);
    }

    public static void ShiftLeft(uint[] x, uint[] z)
    {
        // Shifts left by one bit, doubling the value, then applies the same overflow or ≥ p
        // correction as Add.
        if (ArrayFactory.ShiftUpBit(5, x, 0u, z) != 0u || z[4] == uint.MaxValue && UInt160Math.GreaterOrEqual(z, Prime))
            ArrayFactory.AddWordTo(5, 21389u, z);
    }
}
