/*
 * Implements arithmetic modulo the 128-bit prime in FieldPrime, with each value stored as four
 * little-endian 32-bit words and kept in the range [0, p). Single-width operations handle overflow
 * in one of two ways: AddComplement adds 2^128 - p = 2^97 + 1, which subtracts p modulo 2^128, and
 * SubtractComplement subtracts it, which adds p. Multiply and Square build an eight-word product
 * through Ops and pass it to Reduce, which folds the high half down and finishes in AddWord. A
 * parallel set of eight-word helpers keeps unreduced sums below PrimeSquared by using
 * PrimeSquaredComplement.
 */
using System;

internal sealed class Arith
{

    public Arith() { }

    internal static readonly uint[] FieldPrime = { 0xffffffff, 0xffffffff, 0xffffffff, 0xfffffffd };

    private static readonly uint[] PrimeSquared = { 1, 0, 0, 4, 0xfffffffe, 0xffffffff, 3, 0xfffffffc };

    private static readonly uint[] PrimeSquaredComplement = { 0xffffffff, 0xffffffff, 0xffffffff, 0xfffffffb, 1, 0, 0xfffffffc, 3 };

    public static void Add(uint[] left, uint[] right, uint[] result)
    {
        // A carry out of word 3 or a sum at or above p calls for one subtraction of p. Any value
        // at or above p has a top word of at least 0xfffffffd, so that cheap test guards the full
        // comparison.
        if (Ops.Add(left, right, result) != 0 || (result[3] >= 0xfffffffd && Ops.GreaterOrEqual(result, Arith.FieldPrime)))
            AddComplement(result);
    }

    public static void Subtract(uint[] left, uint[] right, uint[] result)
    {
        // Works on eight-word values: it adds them, and on a carry or a sum at or above
        // PrimeSquared it adds PrimeSquaredComplement in place.
        if (BigIntArithmetic.AddExtended(left, right, result) != 0 || (result[7] >= 0xfffffffc &&
            BigIntArithmetic.GreaterOrEqualExtended(result, Arith.PrimeSquared)))
        {
            ArrayFactory.AddTo(Arith.PrimeSquaredComplement.Length, Arith.PrimeSquaredComplement, result);
        }
    }

    public static void Double(uint[] value, uint[] result)
    {
        if (ArrayFactory.Increment(4, value, result) != 0 || (result[3] >= 0xfffffffd &&
            Ops.GreaterOrEqual(result, Arith.FieldPrime)))
        {
            AddComplement(result);
        }
    }

    public static uint[] GenerateRandom(BigNumber value)
    {
        uint[] x = ArrayFactory.FromBigNumber(128, value);

        // Every 128-bit value is below 2p because p exceeds 2^127, so one subtraction of p is
        // enough.
        if (x[3] >= 0xfffffffd && Ops.GreaterOrEqual(x, Arith.FieldPrime))
        {
            Ops.SubtractFrom(Arith.FieldPrime, x);
        }

        return x;
    }

    public static void Halve(uint[] value, uint[] result)
    {
        // An even value halves with a plain right shift. An odd value gets p added first, which
        // makes the sum even, and the carry c of that addition is passed to the shift; for
        // example, 1 becomes (p + 1) / 2.
        if ((value[0] & 1) == 0)
        {
            ArrayFactory.ShiftDownBit(4, value, 0u, result);
            return;
        }

        uint c = Ops.Add(value, Arith.FieldPrime, result);
        ArrayFactory.ShiftDownBitInPlace(4, result, c);
    }

    public static void Negate(uint[] value, uint[] result)
    {
        FieldHelper2.EnsureModInverse(Arith.FieldPrime, value, result);
    }

    public static int IsZero(uint[] value)
    {
        uint x = 0;
        for (int i = 0; i < 4; ++i)
        {
            x |= value[i];
        }

        // Folding bit 0 into the shifted value keeps x nonzero exactly when the OR was nonzero,
        // while clearing bit 31 so that (int)x is never negative.
        x = (x >> 1) | (x & 1);

        // Gives -1 (all bits set) for zero and 0 otherwise, without branching on the value,
        // because x - 1 is negative only when x is 0.
        return (((int)x - 1) >> 31);
    }

    public static void Multiply(uint[] left, uint[] right, uint[] result)
    {
        uint[] y = Ops.Create();
        Ops.MultiplyExtended(left, right, y);
        Reduce(y, result);
    }

    public static void MultiplyChecked(uint[] left, uint[] right, uint[] result)
    {
        if (Ops.MultiplyAddExtended(left, right, result) != 0 || (result[7] >= 0xfffffffc &&
            BigIntArithmetic.GreaterOrEqualExtended(result, Arith.PrimeSquared)))
        {
            ArrayFactory.AddTo(Arith.PrimeSquaredComplement.Length, Arith.PrimeSquaredComplement, result);
        }
    }

    public static void NegateOrZero(uint[] value, uint[] result)
    {
        if (IsZero(value) != 0)
        {
            // A zero input yields p - p = 0 rather than p, which keeps the result below p.
            Ops.Subtract(Arith.FieldPrime, Arith.FieldPrime, result);
        }
        else
        {
            Ops.Subtract(Arith.FieldPrime, value, result);
        }
    }

    public static void RandomizeField(RandomSource3 random, uint[] result)
    {
        byte[] buf = new byte[16];
        do
        {
            random.NextBytes(buf);
            EndianBitConverter.ReadUInt32RangeLittleEndian(buf, 0, result, 0, 4);
        }
        while (ArrayFactory.LessThan(4, result, Arith.FieldPrime) == 0);
    }

    public static void RandomNonZero(RandomSource3 random, uint[] result)
    {
        do
        {
            RandomizeField(random, result);
        }
        while (IsZero(result) != 0);
    }

    public static void Reduce(uint[] value, uint[] result)
    {
        ulong x00 = value[0], x01 = value[1], x02 = value[2], x03 = value[3];
        ulong x04 = value[4], x05 = value[5], x06 = value[6], x07 = value[7];

        // Uses 2^128 ≡ 2^97 + 1 (mod p): a word k places above word 3 adds itself at word k - 4
        // and twice itself at word k - 1. Words fold from the top down, so word 6 already holds
        // word 7's share before it is folded in turn.
        x03 += x07;
        x06 += x07 << 1;

        x02 += x06;
        x05 += x06 << 1;

        x01 += x05;
        x04 += x05 << 1;

        x00 += x04;
        x03 += x04 << 1;

        // Carries move upward through the 64-bit accumulators, and whatever spills past word 3
        // counts as multiples of 2^128 that go to AddWord.
        result[0] = (uint)x00;
        x01 += (x00 >> 32);
        result[1] = (uint)x01;
        x02 += (x01 >> 32);
        result[2] = (uint)x02;
        x03 += (x02 >> 32);
        result[3] = (uint)x03;

        AddWord((uint)(x03 >> 32), result);
    }

    public static void AddWord(uint carry, uint[] result)
    {
        // Each pass adds carry·(2^97 + 1), placing carry at word 0 and twice carry at word 3. That
        // addition can overflow again, so the loop repeats until no carry is left, then subtracts
        // p once if needed.
        while (carry != 0)
        {
            long extra = (long)carry;
            long sum = (long)result[0] + extra;

            result[0] = (uint)sum;
            sum >>= 32;
            // Words 1 and 2 change only when word 0 overflowed.
            if (sum != 0L)
            {
                sum += (long)result[1];
                result[1] = (uint)sum;
                sum >>= 32;
                sum += (long)result[2];
                result[2] = (uint)sum;
                sum >>= 32;
            }

            sum += (long)result[3] + (extra << 1);
            result[3] = (uint)sum;

            carry = (uint)(sum >> 32);
        }

        if (result[3] >= 0xfffffffd && Ops.GreaterOrEqual(result, Arith.FieldPrime))
        {
            AddComplement(result);
        }
    }

    public static void Square(uint[] value, uint[] result)
    {
        uint[] x = Ops.Create();
        Ops.SquareExtended(value, x);
        Reduce(x, result);
    }

    public static void SquareRepeated(uint[] value, int count, uint[] result)
    {
        uint[] y = Ops.Create();
        Ops.SquareExtended(value, y);
        Reduce(y, result);
        // The pre-decrement gives count squarings in total, and still one squaring when count is
        // zero or less; for example, count 3 gives value^8.
        while (--count > 0)
        {
            Ops.SquareExtended(result, y);
            Reduce(y, result);
        }
    }

    public static void SubtractIfGreater(uint[] left, uint[] right, uint[] result)
    {
        // A borrow means left < right. The wrapped difference is brought back by adding p, done
        // here as subtracting 2^97 + 1.
        if (Ops.Subtract(left, right, result) != 0)
        {
            SubtractComplement(result);
        }
    }

    public static void MultiplyWide(uint[] left, uint[] right, uint[] result)
    {
        // Eight-word subtraction; on a borrow, PrimeSquaredComplement is subtracted from the
        // wrapped result.
        if (ArrayFactory.Subtract(8, left, right, result) != 0)
        {
            ArrayFactory.SubtractFrom(Arith.PrimeSquaredComplement.Length, Arith.PrimeSquaredComplement, result);
        }
    }

    public static void IncrementReduced(uint[] value, uint[] result)
    {
        if (ArrayFactory.ShiftUpBit(4, value, 0u, result) != 0 || (result[3] >= 0xfffffffd &&
            Ops.GreaterOrEqual(result, Arith.FieldPrime)))
        {
            AddComplement(result);
        }
    }

    private static void AddComplement(uint[] z)
    {
        // Adds 1 at word 0 and 2 at word 3 (2·2^96 = 2^97). Any carry out of word 3 is dropped, so
        // the net effect is subtracting p modulo 2^128.
        long sum = (long)z[0] + 1L;
        z[0] = (uint)sum;
        sum >>= 32;
        if (sum != 0L)
        {
            sum += (long)((ulong)z[1]);
            z[1] = (uint)sum;
            sum >>= 32;
            sum += (long)((ulong)z[2]);
            z[2] = (uint)sum;
            sum >>= 32;
        }
        sum += (long)((ulong)z[3]) + 2L;
        z[3] = (uint)sum;
    }

    private static void SubtractComplement(uint[] z)
    {
        // Subtracts 2^97 + 1. A borrow makes the arithmetic shift yield -1, which carries the
        // borrow on through words 1 and 2.
        long sum = (long)z[0] - 1L;
        z[0] = (uint)sum;
        sum >>= 32;
        if (sum != 0L)
        {
            sum += (long)((ulong)z[1]);
            z[1] = (uint)sum;
            sum >>= 32;
            sum += (long)((ulong)z[2]);
            z[2] = (uint)sum;
            sum >>= 32;
        }
        sum += (long)((ulong)z[3]) - 2L;
        z[3] = (uint)sum;
    }
}
