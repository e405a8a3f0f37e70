/*
 * Splits a scalar into signed digits and multiplies a curve point by it, stepping between digits
 * with the point map ApplyMap instead of doubling. MultiplyByScalar first reduces the scalar to a
 * (Start, End) pair in ComputeMultiplyPair. That method takes curve-cached constants, builds two
 * scaled estimates with RecoverPoint and rounds them with ComputeDoubleAndAdd. MultiplyByDigits
 * then encodes the pair with EncodeDigits, and ApplyDigits adds or subtracts the point from the
 * most significant digit down. ComputeDigitsWindowed and PrecomputeTable provide a windowed
 * variant built on the tables declared here. Most methods accept a sign of 1 or -1 only and throw
 * otherwise.
 */
using System;

internal static partial class EncodingTable
{
    private static readonly BigNumber MinusOne = (BigNumber.One.Negate());
    private static readonly BigNumber MinusTwo = (BigNumber.Two.Negate());
    private static readonly BigNumber MinusThree = (BigNumber.Three.Negate());
    private static readonly BigNumber Four = BigNumber.ValueOf(4);

    /// <summary>
    /// Only odd indices 1 to 15 hold pairs, and even slots are null. ComputeDigitsWindowed copies
    /// only the odd entries into its int arrays and looks entries up by the masked digit value.
    /// </summary>
    public static readonly RangePair2[] PrecomputedPairs;
    /// <summary>
    /// Digit strings sit at odd indices 1, 3, 5 and 7, least significant digit first, because
    /// ApplyDigits reads from the end. For example, { -1, 0, 1 } evaluates to the point mapped
    /// twice, minus the point. The A and B tables differ only in the last digit of entry 7.
    /// </summary>
    public static readonly sbyte[][] WindowDigitsA = new sbyte[][] { null, new sbyte[] { 1 }, null, new sbyte[] { -1, 0, 1 }, null, new sbyte[] { 1, 0, 1 }, null, new sbyte[] { -1, 0, 0, 1 } };
    public static readonly RangePair2[] PrecomputedPairsAlt;
    public static readonly sbyte[][] WindowDigitsB = new sbyte[][] { null, new sbyte[] { 1 }, null, new sbyte[] { -1, 0, 1 }, null, new sbyte[] { 1, 0, 1 }, null, new sbyte[] { -1, 0, 0, -1 } };
    /// <summary>
    /// This is the key under which the curve caches the PointTriple that ComputeMultiplyPair reads.
    /// </summary>
    private static readonly string CacheKey = StringTable2.Lookup(-2077770139);

    /// <summary>
    /// Static field initializers run before this body, so MinusOne and MinusThree are already set
    /// when the pair tables are built.
    /// </summary>
    static EncodingTable()
    {
        PrecomputedPairs = new RangePair2[] { null, new RangePair2(BigNumber.One, BigNumber.Zero), null, new RangePair2(MinusThree, MinusOne), null, new RangePair2(MinusOne, MinusOne), null, new RangePair2(BigNumber.One, MinusOne), null, new RangePair2(MinusOne, BigNumber.One), null, new RangePair2(BigNumber.One, BigNumber.One), null, new RangePair2(BigNumber.Three, BigNumber.One), null, new RangePair2(MinusOne, BigNumber.Zero) };

        PrecomputedPairsAlt = new RangePair2[] { null, new RangePair2(BigNumber.One, BigNumber.Zero), null, new RangePair2(MinusThree, BigNumber.One), null, new RangePair2(MinusOne, BigNumber.One), null, new RangePair2(BigNumber.One, BigNumber.One), null, new RangePair2(MinusOne, MinusOne), null, new RangePair2(BigNumber.One, MinusOne), null, new RangePair2(BigNumber.Three, MinusOne), null, new RangePair2(MinusOne, BigNumber.Zero) };
    }

    /// <summary>
    /// Returns Start² + 2·End² + Start·End for sign 1, or with −Start·End for sign -1. For example,
    /// Start 3, End 1, sign 1 gives (2 + 3)·1 + 9 = 14. Callers use only its bit length, to size
    /// digit arrays.
    /// </summary>
    public static BigNumber ComputeXCoordinate(sbyte sign, RangePair2 pair)
    {
        BigNumber x = pair.Start.Square();
        if (sign == 1)
        {
            return pair.End.ShiftLeft(1).Add(pair.Start).Multiply(pair.End).Add(x);
        }
        else if (sign == -1)
        {
            return pair.End.ShiftLeft(1).Subtract(pair.Start).Multiply(pair.End).Add(x);
        }

        throw new ArgumentException(StringTable2.Lookup(-2077770097));
    }

    /// <summary>
    /// Computes first² − first·second − (second² shifted by one) for sign 1, or with +first·second
    /// for sign -1. Any other sign throws.
    /// </summary>
    public static ScaledValue ComputeLadderStep(sbyte sign, ScaledValue first, ScaledValue second)
    {
        ScaledValue firstSquare = first.Multiply(first);
        ScaledValue product = first.Multiply(second);
        ScaledValue secondSquare = second.Multiply(second).Shift(1);
        ScaledValue result;

        if (sign == 1)
        {
            result = firstSquare.Subtract(product).Subtract(secondSquare);
        }
        else if (sign == -1)
        {
            result = firstSquare.Add(product).Subtract(secondSquare);
        }
        else
        {
            throw new ArgumentException(StringTable2.Lookup(-2077770097));
        }

        return result;
    }

    /// <summary>
    /// Both values must share one scale. Each value yields a BigNumber part (x_p, y_p) and a scaled
    /// remainder (x, y). Combinations of the remainders are compared against ±1 and ±2 to pick an
    /// adjustment n_2 for Start and q_2 for End. Each adjustment is 0, ±1 or ±sign. The result is
    /// the BigNumber parts plus those adjustments.
    /// </summary>
    public static RangePair2 ComputeDoubleAndAdd(ScaledValue first, ScaledValue second, sbyte sign)
    {
        if (first.GetScale() != second.GetScale())
        {
            throw new ArgumentException(StringTable2.Lookup(-2077770058));
        }

        if (sign != 1 && sign != -1)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077770097));
        }

        BigNumber x_p = first.GetFractionalPart(), y_p = second.GetFractionalPart();
        ScaledValue x = first.Divide(x_p), y = second.Divide(y_p);
        ScaledValue y2 = x.Subtract(x);
        if (sign == 1)
        {
            y2 = y2.Subtract(y);
        }
        else
        {
            y2 = y2.Add(y);
        }

        ScaledValue y3 = y.Subtract(y).Subtract(y);
        ScaledValue y4 = y3.Subtract(y);
        ScaledValue xy3_;
        ScaledValue xy4;
        if (sign == 1)
        {
            xy3_ = x.Add(y3);
            xy4 = x.Subtract(y4);
        }
        else
        {
            xy3_ = x.Subtract(y3);
            xy4 = x.Add(y4);
        }

        sbyte n_2 = 0, q_2 = 0;

        if (y2.CompareValues(BigNumber.One) >= 0)
        {
            if (xy3_.CompareValues(MinusOne) < 0)
            {
                q_2 = sign;
            }
            else
            {
                n_2 = 1;
            }
        }
        else
        {
            if (xy4.CompareValues(BigNumber.Two) >= 0)
            {
                q_2 = sign;
            }
        }

        // This block runs after the one above and can overwrite the n_2 or q_2 it set. When
        // neither block sets them, both stay 0 and the parts pass through unchanged.
        if (y2.CompareValues(MinusOne) < 0)
        {
            if (xy3_.CompareValues(BigNumber.One) >= 0)
            {
                q_2 = (sbyte)(-sign);
            }
            else
            {
                n_2 = -1;
            }
        }
        else
        {
            if (xy4.CompareValues(MinusTwo) < 0)
            {
                q_2 = (sbyte)(-sign);
            }
        }

        BigNumber newK = x_p.Add(BigNumber.ValueOf(n_2));
        BigNumber newN = y_p.Add(BigNumber.ValueOf(q_2));
        return new RangePair2(newK, newN);
    }

    /// <summary>
    /// Scales value by factor and rounds the result back to the given scale. For example, size 100,
    /// scale 10 and sign 1 give shift (105 / 2) + 10 = 62. Value is shifted right by 100 − 62 − 2 +
    /// 1 = 37, multiplied by factor and corrected by modulus·(product &gt;&gt; 100). The sum is
    /// then shifted right by 52.
    /// </summary>
    public static ScaledValue RecoverPoint(BigNumber value, BigNumber factor, BigNumber modulus, sbyte sign, int size, int scale)
    {
        int shift = (size + 5) / 2 + scale;
        BigNumber rounded;
        BigNumber shifted = value.ShiftRight(size - shift - 2 + sign);
        BigNumber product = factor.Multiply(shifted);
        BigNumber high = product.ShiftRight(size);
        BigNumber correction = modulus.Multiply(high);
        BigNumber sum = product.Add(correction);
        rounded = sum.ShiftRight(shift - scale);
        // Rounds to nearest by testing the highest bit dropped by the shift.
        if (sum.TestBit(shift - scale - 1))
        {
            rounded = rounded.Add(BigNumber.One);
        }

        return new ScaledValue(rounded, scale);
    }

    /// <summary>
    /// Emits digits in {-1, 0, 1}, least significant first. For example, pair (1, 0) with sign 1
    /// takes the odd branch: 2 − ((1 − 0) mod 4) = 1. Start is cleared to 0, the next step leaves
    /// both values 0, and the result is [1].
    /// </summary>
    public static sbyte[] EncodeDigits(sbyte sign, RangePair2 pair)
    {
        if (sign != 1 && sign != -1)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077770097));
        }

        var f = ComputeXCoordinate(sign, pair);

        int w = f.BitLength();
        var current = pair.Start;
        var remainder = pair.End;

        // The array length is the norm's bit length plus 4, with a minimum of 34, which bounds how
        // many positions the loop can write.
        sbyte[] digits = new sbyte[(w > 30 ? w + 4 : 34)];

        int i = 0, j = 0;
        while (!current.Equals(BigNumber.Zero) || !remainder.Equals(BigNumber.Zero))
        {
            // For odd current, the digit is 2 minus ((current − 2·remainder) mod 4). Digit 1
            // clears the low bit and any other digit adds 1, so current is even before the halving
            // below. j keeps the index of the last nonzero digit.
            if (current.TestBit(0))
            {
                digits[i] = (sbyte)(BigNumber.Two.Subtract(current.Subtract(remainder.ShiftLeft(1)).Mod(Four)).IntValue());

                if (digits[i] == 1)
                {
                    current = current.ClearBit(0);
                }
                else
                {
                    current = current.Add(BigNumber.One);
                }

                j = i;
            }
            else
            {
                digits[i] = 0;
            }

            // Replaces the pair by (remainder ± current/2, −current/2) to move to the next digit
            // position. The shift drops nothing because current is even here.
            var new_remainder = current;
            var new_current = current.ShiftRight(1);
            if (sign == 1)
            {
                current = remainder.Add(new_current);
            }
            else
            {
                current = remainder.Subtract(new_current);
            }

            remainder = new_remainder.ShiftRight(1).Negate();
            i++;
        }

        // Keeps digits up to the last nonzero one, dropping trailing zeros. A (0, 0) pair never
        // enters the loop, so j becomes 1 and the result is [0].
        j++;

        sbyte[] rturnedDigits = new sbyte[j];
        System.Array.Copy(digits, 0, rturnedDigits, 0, j);

        return rturnedDigits;
    }

    /// <summary>
    /// Applies the point map once.
    /// </summary>
    public static ExpressionBase Reduce(ExpressionBase point)
    {
        return point.ApplyMap();
    }

    /// <summary>
    /// Coefficient a of 0 gives -1 and 1 gives 1. Any other value throws.
    /// </summary>
    public static sbyte GetSignBit(ShapeBase4 curve)
    {
        BigNumber w_ = curve.GetCoefficientA().GetNumber();

        if (w_.SignValue() == 0)
        {
            return -1;
        }

        if (w_.Equals(BigNumber.One))
        {
            return 1;
        }

        throw new ArgumentException(StringTable2.Lookup(-2077770043));
    }

    /// <summary>
    /// A zero element maps to -1 and any other element to 1. SignFromInt applies the same rule to
    /// an int.
    /// </summary>
    public static sbyte SignFromFlag(FieldElement element)
    {
        return (sbyte)(element.IsZero() ? -1 : 1);
    }

    public static sbyte SignFromInt(int value)
    {
        return (sbyte)(value == 0 ? -1 : 1);
    }

    /// <summary>
    /// Iterates y ← sign·y − 2x with x taking the old y, starting from (2, sign) or (0, 1).
    /// Starting from (0, 1) with sign 1: count 1 gives [0, 1], count 2 gives [1, 1], and count 3
    /// gives [1, -1].
    /// </summary>
    public static BigNumber[] ComputeLucasPair(sbyte sign, int count, bool positive)
    {
        if (sign != 1 && sign != -1)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077770097));
        }

        BigNumber x_;
        BigNumber y_;

        if (positive)
        {
            x_ = BigNumber.Two;
            y_ = BigNumber.ValueOf((int)sign);
        }
        else
        {
            x_ = BigNumber.Zero;
            y_ = BigNumber.One;
        }

        for (int i = 1; i < count; i++)
        {
            var tmp = y_;
            if (sign < 0)
            {
                tmp = tmp.Negate();
            }

            var newVal1 = tmp.Subtract(x_.ShiftLeft(1));
            x_ = y_;
            y_ = newVal1;
        }

        return new BigNumber[] { x_, y_ };
    }

    /// <summary>
    /// Width 4 returns a stored constant per sign. Other widths combine 2·x[0] with x[1] modulo
    /// 2^width through CombineModulo.
    /// </summary>
    public static BigNumber ComputeLucasValue(sbyte sign, int width)
    {
        if (width == 4)
        {
            if (sign == 1)
            {
                return BigNumber.LucasFourPositive;
            }
            else
            {
                return BigNumber.LucasFourNegative;
            }
        }
        else
        {
            BigNumber[] x = ComputeLucasPair(sign, width, false);
            return (x[0].ShiftLeft(1)).CombineModulo(x[1], (BigNumber.One.ShiftLeft(width)));
        }
    }

    /// <summary>
    /// Only curves that report IsKoblitz are accepted. The base Y value is passed as the cofactor,
    /// which must be 2 or 4.
    /// </summary>
    public static BigNumber[] GetLucasPairFor(ShapeBase4 curve)
    {
        if (!curve.IsKoblitz())
        {
            throw new ArgumentException(StringTable2.Lookup(-2077773562));
        }

        return ComputeRecoveryPair(curve.GetFieldSize(), curve.GetCoefficientA().GetNumber().IntValue(), curve.GetBaseY());
    }

    /// <summary>
    /// The sequence length is fieldSize + 3 − coefficient, so field size 100 with coefficient 1
    /// gives 102. For sign 1 both values are negated first. The results are (1 + second) &gt;&gt;
    /// shift and −((1 + first) &gt;&gt; shift).
    /// </summary>
    public static BigNumber[] ComputeRecoveryPair(int fieldSize, int coefficient, BigNumber cofactor)
    {
        sbyte sign = SignFromInt(coefficient);
        int shift = GetShiftForCofactor(cofactor);

        int length = fieldSize + 3 - coefficient;
        BigNumber[] lucas = ComputeLucasPair(sign, length, false);
        if (sign == 1)
        {
            lucas[0] = lucas[0].Negate();
            lucas[1] = lucas[1].Negate();
        }

        BigNumber x_c = BigNumber.One.Add(lucas[1]).ShiftRight(shift);
        BigNumber y_c = (BigNumber.One.Add(lucas[0])).ShiftRight(shift).Negate();
        return new BigNumber[] { x_c, y_c };
    }

    /// <summary>
    /// A cofactor of 2 gives shift 1 and 4 gives shift 2. Null, values of 4 bits or more and any
    /// other small value throw.
    /// </summary>
    private static int GetShiftForCofactor(BigNumber cofactor)
    {
        if (cofactor != null && cofactor.BitLength() < 4)
        {
            int num = cofactor.IntValue();
            if (num == 2)
            {
                return 1;
            }
            else if (num == 4)
            {
                return 2;
            }
        }

        throw new ArgumentException(StringTable2.Lookup(-2077773486));
    }

    /// <summary>
    /// Reads the cached triple, sums or subtracts its last two values per sign, estimates two
    /// scaled quotients of the scalar and rounds them into a pair. That pair then reduces the
    /// scalar, as computed below.
    /// </summary>
    public static RangePair2 ComputeMultiplyPair(ShapeBase4 curve, BigNumber scalar, sbyte coefficient, sbyte sign, sbyte size)
    {
        var context = new ScalarContext(curve, sign, true);
        var triple = (PointTriple)curve.GetOrAddCachedValue(CacheKey, context);
        var x_ = triple.GetFirst();
        var x_n = triple.GetSecond();
        var x_2n = triple.GetThird();

        BigNumber x_n_4;

        if (sign == 1)
        {
            x_n_4 = x_n.Add(x_2n);
        }
        else
        {
            x_n_4 = x_n.Subtract(x_2n);
        }

        int n = curve.GetFieldSize();

        ScaledValue y1 = RecoverPoint(scalar, x_n, x_, coefficient, n, size);
        ScaledValue y2 = RecoverPoint(scalar, x_2n, x_, coefficient, n, size);
        RangePair2 leadingDivisionResult = ComputeDoubleAndAdd(y1, y2, sign);

        // Start is scalar − x_n_4·q0 − 2·x_2n·q1, and End is x_2n·q0 − x_n·q1, where (q0, q1) is
        // the rounded pair.
        BigNumber x_p = scalar.Subtract(x_n_4.Multiply(leadingDivisionResult.Start)).Subtract(x_2n.Multiply(leadingDivisionResult.End).ShiftLeft(1));
        BigNumber y_p = x_2n.Multiply(leadingDivisionResult.Start).Subtract(x_n.Multiply(leadingDivisionResult.End));

        return new RangePair2(x_p, y_p);
    }

    /// <summary>
    /// The integer coefficient a supplies both the coefficient argument and, through SignFromInt,
    /// the sign. Scale 10 is used for the rounding estimates.
    /// </summary>
    public static ExpressionBase MultiplyByScalar(ExpressionBase point, BigNumber scalar)
    {
        var curve = (ShapeBase4)point.GetCurve();
        int q_ = curve.GetCoefficientA().GetNumber().IntValue();
        sbyte q = SignFromInt(q_);
        RangePair2 reduced = ComputeMultiplyPair(curve, scalar, (sbyte)q_, q, 10);

        return MultiplyByDigits(point, reduced);
    }

    public static ExpressionBase MultiplyByDigits(ExpressionBase point, RangePair2 pair)
    {
        var curve = (ShapeBase4)point.GetCurve();
        // The sign comes from coefficient a, -1 when it is zero.
        sbyte[] turnedDigits = EncodeDigits(SignFromFlag(curve.GetCoefficientA()), pair);

        var negated = (ExpressionBase)point.Negate();

        return ApplyDigits(point, negated, turnedDigits);
    }

    /// <summary>
    /// Walks from the most significant digit, counting positions since the last nonzero digit. At
    /// each nonzero digit it maps the accumulator count times, then adds the point or its negation.
    /// For example, [1, 0, -1] gives (−P) mapped twice, plus P.
    /// </summary>
    public static ExpressionBase ApplyDigits(ExpressionBase point, ExpressionBase negated, sbyte[] digits)
    {
        var y = (ExpressionBase)point.GetCurve().GetInfinity();
        int count = 0;

        for (int i = digits.Length - 1; i >= 0; i--)
        {
            count++;
            sbyte digit = digits[i];

            if (digit != 0)
            {
                y = y.ApplyMap(count);
                count = 0;

                Expression3 toBeAdded;

                if (digit > 0)
                {
                    toBeAdded = point;
                }
                else
                {
                    toBeAdded = negated;
                }

                y = (ExpressionBase)y.AddPoint(toBeAdded);
            }
        }

        // Trailing zero digits still need their map steps, so they are applied once at the end.
        if (count > 0)
        {
            y = y.ApplyMap(count);
        }

        return y;
    }

    /// <summary>
    /// Produces windowed digits using the odd entries of table. Once both values fit in 62 bits,
    /// the loop switches to long arithmetic. Unlike EncodeDigits, the array is returned untrimmed,
    /// trailing zeros included.
    /// </summary>
    public static sbyte[] ComputeDigitsWindowed(sbyte sign, RangePair2 pair, int width, int windowValue, RangePair2[] table)
    {
        if (sign != 1 && sign != -1)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077770097));
        }

        var norm = ComputeXCoordinate(sign, pair);
        int w = norm.BitLength();
        sbyte[] digits = new sbyte[(w > 30 ? (w + 4 + width) : (34 + width))];

        int mask = (1 << width) - 1;
        int rightShift = 32 - width;
        var current = pair.Start;
        var remainder = pair.End;
        int pos = 0;
        int[] alphaStart = new int[table.Length];
        int[] alphaEnd = new int[table.Length];

        for (int i = 1; i < table.Length; i += 2)
        {
            alphaStart[i] = (table[i].Start.IntValueExact());
            alphaEnd[i] = (table[i].End.IntValueExact());
        }

        while (current.BitLength() > 62 || remainder.BitLength() > 62)
        {
            if (current.TestBit(0))
            {
                // Only the low width bits of d0 are used, so int overflow and truncation here do
                // not change the digit or index.
                int d0 = current.IntValue() + (remainder.IntValue() * windowValue);
                int d1 = d0 & mask;
                // Sign-extends the low width bits. For example, width 4 gives rightShift 28, so d0
                // = 13 gives digit 13 − 16 = −3, while the table index stays 13.
                digits[pos] = (sbyte)((d0 << rightShift) >> rightShift);
                current = current.Subtract(table[d1].Start);
                remainder = remainder.Subtract(table[d1].End);
            }

            pos++;

            var half = current.ShiftRight(1);
            if (sign == 1)
            {
                current = remainder.Add(half);
            }
            else
            {
                current = remainder.Subtract(half);
            }

            remainder = half.Negate();
        }

        long longK = current.LongValue(), longQ = remainder.LongValue();

        while ((longK | longQ) != 0)
        {
            if ((longK & 1) != 0)
            {
                int d0 = (int)longK + (int)longQ * windowValue;
                int d1 = d0 & mask;
                digits[pos] = (sbyte)((d0 << rightShift) >> rightShift);
                longK -= alphaStart[d1];
                longQ -= alphaEnd[d1];
            }

            pos++;

            long new_k = longK >> 1;
            if (sign == 1)
            {
                longK = longQ + new_k;
            }
            else
            {
                longK = longQ - new_k;
            }

            longQ = -new_k;
        }

        return digits;
    }

    /// <summary>
    /// The table has (length + 1) / 2 slots. Slot 0 is the point, and slots 1 to 3 come from digit
    /// entries 3, 5 and 7 of the chosen table. A flag of 0 picks WindowDigitsA and any other flag
    /// picks WindowDigitsB.
    /// </summary>
    public static ExpressionBase[] PrecomputeTable(ExpressionBase point, sbyte flag)
    {
        sbyte[][] decompositionTable = (flag == 0)
                                         ? WindowDigitsA
                                         : WindowDigitsB;

        var negated = (ExpressionBase)point.Negate();
        var table = new ExpressionBase[(decompositionTable.Length + 1) >> 1];
        table[0] = point;

        for (int l = 3, i = decompositionTable.Length; l < i; l += 2)
        {
            table[l >> 1] = ApplyDigits(point, negated, decompositionTable[l]);
        }

        var expectedCurve = point.GetCurve();
        Expression3[] expectedTable = table;

        // All entries are normalized together after they have been built.
        expectedCurve.NormalizeAll(expectedTable);
        return table;
    }

    /// <summary>
    /// Passed with positive set to true, together with the curve and sign, when the cached triple
    /// is requested.
    /// </summary>
    private sealed class ScalarContext : ICloner
    {
        private readonly ShapeBase4 curve;
        private readonly sbyte sign;
        private readonly bool positive;

        internal ScalarContext(ShapeBase4 curve, sbyte sign, bool positive)
        {
            this.curve = curve;
            this.sign = sign;
            this.positive = positive;
        }
    }

    private sealed partial class PointTriple : Cloneable
    {
        /// <summary>
        /// ComputeMultiplyPair reads these as x_, x_n and x_2n.
        /// </summary>
        private readonly BigNumber first;
        private readonly BigNumber second;
        private readonly BigNumber third;

        internal PointTriple(BigNumber first, BigNumber second, BigNumber third)
        {
            this.first = first;
            this.second = second;
            this.third = third;
        }
    }
}
