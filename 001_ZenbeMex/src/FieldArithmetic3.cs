/// <summary>
/// Does modular arithmetic on six 32-bit words, least significant first, modulo FieldPrime, plus
/// add and subtract on twelve-word values modulo PrimeWide. Results are kept reduced: after a raw
/// add, shift or fold, a value that overflowed or is not below the modulus has the modulus removed
/// by adding its complement and dropping the carry past word 5. Multiply and Square build a
/// twelve-word product with ArrayUtil and hand it to ReduceDouble, which folds it back to six
/// words. Callers supply every result array.
/// </summary>
internal sealed class FieldArithmetic3
{
    /// <summary>
    /// Word 5 of the modulus is all ones, so any six-word value at or above it also has word 5
    /// equal to uint.MaxValue; the checks below test that word first and run the full comparison
    /// only then.
    /// </summary>
    internal static readonly uint[] FieldPrime = new uint[] { uint.MaxValue, uint.MaxValue, 4294967294u, uint.MaxValue, uint.MaxValue, uint.MaxValue };
    private static readonly uint[] PrimeWide = new uint[] { 1u, 0u, 2u, 0u, 1u, 0u, 4294967294u, uint.MaxValue, 4294967293u, uint.MaxValue, uint.MaxValue, uint.MaxValue };
    /// <summary>
    /// Only nine words long, so methods that add or subtract it pass its length and then push any
    /// carry or borrow on from word 9.
    /// </summary>
    private static readonly uint[] PrimeWideComplement = new uint[] { uint.MaxValue, uint.MaxValue, 4294967293u, uint.MaxValue, 4294967294u, uint.MaxValue, 1u, 0u, 2u };

    public static void Add(uint[] left, uint[] right, uint[] result)
    {
        if (ArrayUtil.Add(left, right, result) != 0U || (result[5] == uint.MaxValue && ArrayUtil.IsGreaterOrEqual(result, FieldArithmetic3.FieldPrime)))
            FieldArithmetic3.AddPrimeComplement(result);
    }

    public static void ReduceWide(uint[] left, uint[] right, uint[] result)
    {
        if (ArrayFactory.Add(12, left, right, result) != 0U || (result[11] == uint.MaxValue && ArrayFactory.IsGreaterOrEqual(12, result, FieldArithmetic3.PrimeWide)))
        {
            if (ArrayFactory.AddTo(FieldArithmetic3.PrimeWideComplement.Length, FieldArithmetic3.PrimeWideComplement, result) != 0U)
                ArrayFactory.IncrementAt(12, result, FieldArithmetic3.PrimeWideComplement.Length);
        }
    }

    public static void AddCarry(uint[] value, uint[] result)
    {
        if (ArrayFactory.Increment(6, value, result) != 0U || (result[5] == uint.MaxValue && ArrayUtil.IsGreaterOrEqual(result, FieldArithmetic3.FieldPrime)))
            FieldArithmetic3.AddPrimeComplement(result);
    }

    public static uint[] Decode(BigNumber value)
    {
        // Only one subtraction is made, so the result is below FieldPrime only for inputs below
        // twice that value.
        uint[] words = ArrayFactory.FromBigNumber(192, value);
        if (words[5] == uint.MaxValue && ArrayUtil.IsGreaterOrEqual(words, FieldArithmetic3.FieldPrime))
            ArrayUtil.SubtractFrom(FieldArithmetic3.FieldPrime, words);
        return words;
    }

    public static void Halve(uint[] value, uint[] result)
    {
        if ((value[0] & 1u) == 0u)
        {
            ArrayFactory.ShiftDownBit(6, value, 0U, result);
        }
        else
        {
            // For an odd value, adding the modulus, whose word 0 is all ones and so odd, gives an
            // even sum; the carry out of word 5 is shifted back in as the top bit, giving (value +
            // FieldPrime) / 2.
            uint carry = ArrayUtil.Add(value, FieldArithmetic3.FieldPrime, result);
            ArrayFactory.ShiftDownBitInPlace(6, result, carry);
        }
    }

    public static void Negate(uint[] value, uint[] result)
    {
        FieldHelper2.EnsureModInverse(FieldArithmetic3.FieldPrime, value, result);
    }

    public static int IsZero(uint[] value)
    {
        uint bits = 0;
        for (int index = 0; index < 6; ++index)
            bits |= value[index];
        // Folding bit 0 into the shifted OR keeps any nonzero value nonzero with its top bit
        // clear, so (int)bits - 1 is negative only for zero; the shift then gives -1 for zero and
        // 0 otherwise, e.g. 0x80000000 becomes 0x40000000 and yields 0.
        bits = bits >> 1 | bits & 1U;
        return (int)bits - 1 >> 31;
    }

    public static void Multiply(uint[] left, uint[] right, uint[] result)
    {
        uint[] wide = ArrayUtil.CreateWide();
        ArrayUtil.Multiply(left, right, wide);
        FieldArithmetic3.ReduceDouble(wide, result);
    }

    public static void MultiplyWide(uint[] left, uint[] right, uint[] result)
    {
        if (ArrayUtil.MultiplyAddTo(left, right, result) != 0U || (result[11] == uint.MaxValue && ArrayFactory.IsGreaterOrEqual(12, result, FieldArithmetic3.PrimeWide)))
        {
            if (ArrayFactory.AddTo(FieldArithmetic3.PrimeWideComplement.Length, FieldArithmetic3.PrimeWideComplement, result) != 0U)
                ArrayFactory.IncrementAt(12, result, FieldArithmetic3.PrimeWideComplement.Length);
        }
    }

    public static void NegateOrZero(uint[] value, uint[] result)
    {
        // Zero maps to FieldPrime minus itself, giving zero rather than FieldPrime; any other
        // input gives FieldPrime minus value.
        if (FieldArithmetic3.IsZero(value) != 0)
            ArrayUtil.Subtract(FieldArithmetic3.FieldPrime, FieldArithmetic3.FieldPrime, result);
        else
            ArrayUtil.Subtract(FieldArithmetic3.FieldPrime, value, result);
    }

    public static void GenerateRandom(RandomSource3 random, uint[] result)
    {
        byte[] bytes = new byte[24];
        // Rejection sampling: 24 random bytes are read as six little-endian words and redrawn
        // until the value is below FieldPrime, so each accepted value is already reduced.
        do
        {
            random.NextBytes(bytes);
            EndianBitConverter.ReadUInt32RangeLittleEndian(bytes, 0, result, 0, 6);
        }
        while (ArrayFactory.LessThan(6, result, FieldArithmetic3.FieldPrime) == 0);
    }

    public static void GenerateNonZeroRandom(RandomSource3 random, uint[] result)
    {
        do
        {
            FieldArithmetic3.GenerateRandom(random, result);
        }
        while (FieldArithmetic3.IsZero(result) != 0);
    }

    public static void ReduceDouble(uint[] wide, uint[] result)
    {
        // The running sums fold the six high words into the low six: word 6 lands at positions 0
        // and 2, word 8 at 2 and 4, word 10 at 0, 2 and 4, and words 7, 9 and 11 likewise one
        // position higher.
        ulong word6 = wide[6];
        ulong word7 = wide[7];
        ulong word8 = wide[8];
        ulong word9 = wide[9];
        ulong word10 = wide[10];
        ulong word11 = wide[11];
        ulong sumEven = word6 + word10;
        ulong sumOdd = word7 + word11;
        ulong carry = 0;
        carry += wide[0] + sumEven;
        uint low0 = (uint)carry;
        carry >>= 32;
        carry += wide[1] + sumOdd;
        result[1] = (uint)carry;
        carry >>= 32;
        sumEven += word8;
        sumOdd += word9;
        carry += wide[2] + sumEven;
        ulong low2 = (uint)carry;
        carry >>= 32;
        carry += wide[3] + sumOdd;
        result[3] = (uint)carry;
        carry >>= 32;
        sumEven -= word6;
        sumOdd -= word7;
        carry += wide[4] + sumEven;
        result[4] = (uint)carry;
        carry >>= 32;
        carry += wide[5] + sumOdd;
        result[5] = (uint)carry;
        carry >>= 32;
        // Words 0 and 2 are held back so the carry out of word 5 can be added at both, the
        // positions AddPrimeComplement uses, before they are stored.
        low2 += carry;
        carry += low0;
        result[0] = (uint)carry;
        carry >>= 32;
        if (carry != 0UL)
        {
            carry += result[1];
            result[1] = (uint)carry;
            low2 += carry >> 32;
        }
        result[2] = (uint)low2;
        carry = low2 >> 32;
        // A carry out of word 2 is pushed on from word 3; an overflow past word 5 or a result at
        // or above the modulus then gets one final AddPrimeComplement.
        if (carry != 0UL && ArrayFactory.IncrementAt(6, result, 3) != 0U || result[5] == uint.MaxValue && ArrayUtil.IsGreaterOrEqual(result, FieldArithmetic3.FieldPrime))
            FieldArithmetic3.AddPrimeComplement(result);
    }

    public static void AddSmall(uint value, uint[] result)
    {
        ulong carry = 0;
        if (value != 0U)
        {
            // Adds value at word 0 and again at word 2, the same positions AddPrimeComplement adds
            // 1 to, so it adds value times that complement at once; a zero value skips this but
            // still runs the final check.
            carry += (ulong)result[0] + (ulong)value;
            result[0] = (uint)carry;
            carry >>= 32;
            if (carry != 0UL)
            {
                carry += result[1];
                result[1] = (uint)carry;
                carry >>= 32;
            }
            carry += (ulong)result[2] + (ulong)value;
            result[2] = (uint)carry;
            carry >>= 32;
        }
        if (carry != 0UL && ArrayFactory.IncrementAt(6, result, 3) != 0U || result[5] == uint.MaxValue && ArrayUtil.IsGreaterOrEqual(result, FieldArithmetic3.FieldPrime))
            FieldArithmetic3.AddPrimeComplement(result);
    }

    public static void Square(uint[] value, uint[] result)
    {
        uint[] wide = ArrayUtil.CreateWide();
        ArrayUtil.Square(value, wide);
        FieldArithmetic3.ReduceDouble(wide, result);
    }

    public static void SquareRepeated(uint[] value, int count, uint[] result)
    {
        // The first squaring runs unconditionally, so a count of 0 or below still squares once; a
        // count of 3 squares three times in total.
        uint[] wide = ArrayUtil.CreateWide();
        ArrayUtil.Square(value, wide);
        FieldArithmetic3.ReduceDouble(wide, result);
        while (--count > 0)
        {
            ArrayUtil.Square(result, wide);
            FieldArithmetic3.ReduceDouble(wide, result);
        }
    }

    public static void SubtractMod(uint[] left, uint[] right, uint[] result)
    {
        // A borrow means the difference wrapped past zero; taking 1 off words 0 and 2 then brings
        // the wrapped value back into range.
        if (ArrayUtil.Subtract(left, right, result) != 0)
            FieldArithmetic3.SubtractPrimeComplement(result);
    }

    public static void MultiplyRaw(uint[] left, uint[] right, uint[] result)
    {
        // The nine-word PrimeWideComplement is taken off only when the twelve-word subtraction
        // borrows, and the borrow is carried on from word 9 only if that step borrows too.
        if (ArrayFactory.Subtract(12, left, right, result) == 0 || ArrayFactory.SubtractFrom(FieldArithmetic3.PrimeWideComplement.Length, FieldArithmetic3.PrimeWideComplement, result) == 0)
            return;
        ArrayFactory.DecrementAt(12, result, FieldArithmetic3.PrimeWideComplement.Length);
    }

    public static void Increment(uint[] value, uint[] result)
    {
        if (ArrayFactory.ShiftUpBit(6, value, 0U, result) != 0U || (result[5] == uint.MaxValue && ArrayUtil.IsGreaterOrEqual(result, FieldArithmetic3.FieldPrime)))
            FieldArithmetic3.AddPrimeComplement(result);
    }

    private static void AddPrimeComplement(uint[] value)
    {
        // Adds 1 at word 0 and 1 at word 2 with carry; a carry beyond word 2 goes to IncrementAt
        // from word 3, and any carry past word 5 is dropped.
        long carry = value[0] + 1L;
        value[0] = (uint)carry;
        carry >>= 32;
        if (carry != 0L)
        {
            carry += value[1];
            value[1] = (uint)carry;
            carry >>= 32;
        }
        carry += value[2] + 1L;
        value[2] = (uint)carry;
        carry >>= 32;
        if (carry != 0L)
            ArrayFactory.IncrementAt(6, value, 3);
    }

    private static void SubtractPrimeComplement(uint[] value)
    {
        long carry = value[0] - 1L;
        value[0] = (uint)carry;
        carry >>= 32;
        if (carry != 0L)
        {
            carry += value[1];
            value[1] = (uint)carry;
            carry >>= 32;
        }
        carry += value[2] - 1L;
        value[2] = (uint)carry;
        carry >>= 32;
        if (carry != 0L)
            ArrayFactory.DecrementAt(6, value, 3);
    }
}
