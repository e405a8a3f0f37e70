/*
 * Evaluates built-in worksheet functions. Each static entry point receives argument cells and an
 * EvalContext, converts the arguments it needs through the ValueFactory2 Fill helpers, then
 * switches on the FunctionId to build a Cell2 result. A failed conversion is returned before any
 * computation, so each case can index its typed array directly. Rejected inputs are reported by
 * returning an ErrorValue. Several entry points return null for an id they have no case for, which
 * leaves dispatch to the caller. The range operation at the end builds SingleAxisRange and
 * GridRange cursors, each driven by one PairNode.
 */
using System;
using System.Text;

/// <summary>
/// Holds no instance state, and every method is static; the two nested classes are the range
/// cursors used by EvaluateRangeOperation.
/// </summary>
internal sealed class WorksheetFunctions
{
    /// <summary>
    /// Converts the first count arguments to doubles, then computes one numeric, boolean or text
    /// result per FunctionId. The caller must make count cover the highest index the chosen case
    /// reads; HYPGEOMDIST and SYD read values[3]. CHOOSE is the one case that also reads args after
    /// conversion. Returns null when the function has no case here.
    /// </summary>
    public static Cell2 ComputeMathFunction(FunctionId function, Cell2[] args, EvalContext context, ArgFlags flags, int count)
    {
        double[] values = new double[count];
        // Any conversion failure is returned unchanged before the switch, so no case has to check
        // again that values holds numbers.
        ErrorValue error = ValueFactory2.FillDoubleArgs(args, context, 0, values, flags);
        if (error != null)
        {
            return error;
        }

        switch (function)
        {
            case FunctionId.ABS:
                return new NumberValue(Math.Abs(values[0]));
            case FunctionId.EVEN:
            {
                double number = values[0];
                // A value that is already even within 1E-14 is returned as it is, so 0 and -4 stay
                // unchanged.
                if (Math.Abs(number % 2.0) < 1E-14)
                {
                    return new NumberValue(number);
                }

                bool negative = number < 0.0;
                // Otherwise the magnitude is pushed to the next integer up. 2.5 becomes floor(3.5)
                // = 3, which is odd, so one more is added to give 4, while 3 becomes 4, which is
                // already even. The sign is put back at the end, so -1.5 gives floor(2.5) = 2 and
                // then -2.
                number = Math.Floor(Math.Abs(number) + 1.0);
                if (number % 2.0 < 1E-14)
                {
                    return new NumberValue(negative ? -number : number);
                }

                return new NumberValue(negative ? -number - 1.0 : number + 1.0);
            }
            case FunctionId.ODD:
            {
                double number = values[0];
                bool negative = number < 0.0;
                // Rounds the magnitude up to a whole number and steps one further if that number
                // is even: 1.5 → 2 → 3, 2 → 3, 3 stays 3 and 0 → 1. Negative inputs mirror this,
                // so -2 gives -3.
                number = Math.Ceiling(Math.Abs(number));
                if (number % 2.0 <= 1E-14)
                {
                    return new NumberValue(negative ? -number - 1.0 : number + 1.0);
                }

                return new NumberValue(negative ? -number : number);
            }
            case FunctionId.FACT:
            {
                if (values[0] < 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                // The value is truncated to int before Factorial, so 5.9 is treated as 5.
                return new NumberValue(StatisticsHelper.Factorial((int)values[0]));
            }
            case FunctionId.INT:
                return new NumberValue(Math.Floor(values[0]));
            case FunctionId.ISEVEN:
            {
                // Parity is taken after truncating to int, so 3.7 counts as odd. A negative odd
                // value gives a remainder of -1, which still differs from 0. Odd values return
                // ayqy and even ones return ayqx.
                if ((int)values[0] % 2 != 0)
                {
                    return BoolValue.ayqy;
                }

                return BoolValue.ayqx;
            }
            case FunctionId.ISODD:
            {
                // Mirror of ISEVEN: an even truncated value returns ayqy and an odd one returns
                // ayqx.
                if ((int)values[0] % 2 == 0)
                {
                    return BoolValue.ayqy;
                }

                return BoolValue.ayqx;
            }
            case FunctionId.ACOS:
            {
                // Math.Acos accepts only -1 to 1; any other input is reported as NumberInvalid.
                if (values[0] > 1.0 || values[0] < -1.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                return new NumberValue(Math.Acos(values[0]));
            }
            case FunctionId.ACOSH:
            {
                if (values[0] < 1.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                // Uses ln(x + √(x² − 1)), which needs x ≥ 1; x = 1 gives ln 1 = 0.
                return new NumberValue(Math.Log(values[0] + Math.Sqrt(values[0] * values[0] - 1.0)));
            }
            case FunctionId.ASIN:
            {
                if (values[0] > 1.0 || values[0] < -1.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                return new NumberValue(Math.Asin(values[0]));
            }
            case FunctionId.ASINH:
                // ln(x + √(x² + 1)) is defined for every x, so no check is made; x = 0 gives 0.
                return new NumberValue(Math.Log(values[0] + Math.Sqrt(values[0] * values[0] + 1.0)));
            case FunctionId.ATAN:
                return new NumberValue(Math.Atan(values[0]));
            case FunctionId.ATANH:
            case FunctionId.FISHER:
            {
                // ATANH and FISHER share the formula 0.5·ln((1 + x)/(1 − x)), which holds only for
                // -1 < x < 1. x = 0.5 gives 0.5·ln 3 ≈ 0.5493.
                if (values[0] >= 1.0 || values[0] <= -1.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                return new NumberValue(0.5 * Math.Log((1.0 + values[0]) / (1.0 - values[0])));
            }
            case FunctionId.COS:
                return new NumberValue(Math.Cos(values[0]));
            case FunctionId.COSH:
                return new NumberValue(Math.Cosh(values[0]));
            case FunctionId.EXP:
            {
                double result = Math.Exp(values[0]);
                // Math.Exp overflows to positive infinity once its input passes about 709.78. That
                // infinite result is reported as NumberInvalid instead of being returned as a
                // number.
                if (double.IsInfinity(result))
                {
                    return ErrorValue.NumberInvalid;
                }

                return new NumberValue(result);
            }
            case FunctionId.GAMMALN:
            {
                // Zero and negative inputs are rejected before GammaDistribution.zob is called.
                if (values[0] <= 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                return new NumberValue(GammaDistribution.zob(values[0]));
            }
            case FunctionId.LN:
            {
                // The logarithm needs a strictly positive input; 0 is rejected here as well.
                if (values[0] <= 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                return new NumberValue(Math.Log(values[0]));
            }
            case FunctionId.LOG10:
            {
                // Same strict positivity rule as LN, applied before Math.Log10.
                if (values[0] <= 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                return new NumberValue(Math.Log10(values[0]));
            }
            case FunctionId.SIGN:
            {
                // NaN fails both comparisons and therefore falls through to 0.
                if (values[0] < 0.0)
                {
                    return new NumberValue(-1.0);
                }

                if (values[0] > 0.0)
                {
                    return new NumberValue(1.0);
                }

                return new NumberValue(0.0);
            }
            case FunctionId.SIN:
                return new NumberValue(Math.Sin(values[0]));
            case FunctionId.SINH:
                return new NumberValue(Math.Sinh(values[0]));
            case FunctionId.TAN:
            {
                double result = Math.Tan(values[0]);
                // An infinite tangent is reported as NumberInvalid, the same way EXP handles
                // overflow.
                if (double.IsInfinity(result))
                {
                    return ErrorValue.NumberInvalid;
                }

                return new NumberValue(result);
            }
            case FunctionId.TANH:
                return new NumberValue(Math.Tanh(values[0]));
            case FunctionId.RADIANS:
                // Multiplies by π/180, so 180 degrees gives π.
                return new NumberValue(values[0] * Math.PI / 180.0);
            case FunctionId.DEGREES:
                return new NumberValue(values[0] * 180.0 / Math.PI);
            case FunctionId.FISHERINV:
            {
                // Computes (e^(2y) − 1)/(e^(2y) + 1), so y ≈ 0.5493 returns about 0.5 and undoes
                // FISHER.
                double power = Math.Exp(values[0] * 2.0);
                return new NumberValue((power - 1.0) / (power + 1.0));
            }
            case FunctionId.NORMSDIST:
                return new NumberValue(NormalDistribution.axye(values[0]));
            case FunctionId.NORMSINV:
            case FunctionId.NORM_S_INV:
            {
                // The input must lie strictly inside 0 to 1, so both 0 and 1 are rejected.
                if (values[0] <= 0.0 || values[0] >= 1.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                return new NumberValue(NormalDistribution.axyd(values[0]));
            }
            case FunctionId.CHAR:
            {
                // The code is truncated to int and must lie from 1 to 65535; anything else gives
                // aell.
                int code = (int)values[0];
                if (code < 1 || code > 65535)
                {
                    return ErrorValue.aell;
                }

                // When context.akqh.ytw is null, only codes 1 to 255 are accepted, and each is
                // cast straight to the UTF-16 char with that value.
                if (context.akqh.ytw == null)
                {
                    if (code > 255)
                    {
                        return ErrorValue.aell;
                    }

                    return new SortKey(((char)code).ToString());
                }

                byte[] bytes;
                int codePage = context.akqh.ytw.CodePage;
                // Code pages 50220 through 50222 take their own path. Codes below 256 are decoded
                // as one byte through the encoding whose name comes from StringPool. Larger codes
                // are placed after three fixed lead bytes in a five-byte sequence.
                if (codePage >= 50220 && codePage <= 50222)
                {
                    if (code < 256)
                    {
                        bytes = new byte[] { (byte)code };
                        return new SortKey(Encoding.GetEncoding(StringPool.Lookup(-187825530)).GetString(bytes).Substring(0, 1));
                    }

                    // The order of the two code bytes depends on BitConverter.IsLittleEndian; on a
                    // little-endian machine the high byte goes first.
                    if (BitConverter.IsLittleEndian)
                    {
                        bytes = new byte[] { 27, 36, 66, (byte)(code >> 8), (byte)code };
                    }
                    else
                    {
                        bytes = new byte[] { 27, 36, 66, (byte)code, (byte)(code >> 8) };
                    }
                }
                else if (code < 256)
                {
                    bytes = new byte[] { (byte)code };
                }
                else
                {
                    // For other code pages, codes from 256 up to 33024 are rejected with aell.
                    // Higher codes are split into a high byte and a low byte, so 33440 becomes the
                    // bytes 130 and 160.
                    if (code < 33025)
                    {
                        return ErrorValue.aell;
                    }

                    bytes = new byte[] { (byte)(code >> 8), (byte)code };
                }

                // Only the first character of the string decoded by ytw is kept.
                return new SortKey(context.akqh.ytw.GetString(bytes).Substring(0, 1));
            }
            case FunctionId.UNICHAR:
            {
                int codePoint = (int)values[0];
                // The code point is truncated and must lie from 1 to 1114111, the Unicode range;
                // outside it the result is aell.
                if (codePoint < 1 || codePoint > 1114111)
                {
                    return ErrorValue.aell;
                }

                // The top two code points and the surrogate block 55296–57343 give NotAvailable
                // instead. char.ConvertFromUtf32 throws for surrogate values, so they have to be
                // filtered out before the call.
                if (codePoint > 1114109 || codePoint >= 55296 && codePoint <= 57343)
                {
                    return ErrorValue.NotAvailable;
                }

                return new SortKey(char.ConvertFromUtf32(codePoint));
            }
            case FunctionId.CHOOSE:
            {
                // The index is truncated and must be from 1 to 255 and also below args.Length,
                // because args[0] holds the index itself. CHOOSE(2, a, b) returns args[2], which
                // is b.
                int index = (int)values[0];
                if (index < 1 || index > 255 || index >= args.Length)
                {
                    return ErrorValue.aell;
                }

                return args[index];
            }
            case FunctionId.SQRT:
            {
                // Negative inputs are rejected rather than letting Math.Sqrt return NaN.
                if (values[0] < 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                return new NumberValue(Math.Sqrt(values[0]));
            }
            case FunctionId.ERFC:
            {
                // Negative inputs are rejected; the result is one minus BitStringCodec.szc of the
                // input.
                if (values[0] < 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                return new NumberValue(1.0 - BitStringCodec.szc(values[0]));
            }
            case FunctionId.FACTDOUBLE:
            {
                if (values[0] < 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                // Negative inputs are rejected, and the rest are truncated to int before
                // DoubleFactorial.
                return new NumberValue(StatisticsHelper.DoubleFactorial((int)values[0]));
            }
            case FunctionId.SQRTPI:
            {
                if (values[0] < 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                // Takes the square root of x·π, so x = 1 gives √π ≈ 1.7725.
                return new NumberValue(Math.Sqrt(values[0] * Math.PI));
            }
            case FunctionId.ATAN2:
            {
                // The first worksheet argument is the x-coordinate and the second the
                // y-coordinate, so they reach Math.Atan2 in swapped order. Both zero gives
                // DivByZero, and (1, 1) gives π/4.
                if (values[0] == 0.0 && values[1] == 0.0)
                {
                    return ErrorValue.DivByZero;
                }

                return new NumberValue(Math.Atan2(values[1], values[0]));
            }
            case FunctionId.MOD:
            {
                // Only an exact zero has a magnitude below double.Epsilon, so this test means a
                // zero divisor, which gives DivByZero. A zero dividend then returns 0 directly.
                if (Math.Abs(values[1]) < double.Epsilon)
                {
                    return ErrorValue.DivByZero;
                }

                if (Math.Abs(values[0]) < double.Epsilon)
                {
                    return new NumberValue(0.0);
                }

                // C#'s % keeps the sign of the dividend, so when the signs differ the divisor is
                // added to move the result to the divisor's sign. 5 mod -3 is 2 + (-3) = -1, and
                // -5 mod 3 is -2 + 3 = 1.
                double remainder = values[0] % values[1];
                if (remainder != 0.0 && Math.Sign(values[0]) != Math.Sign(values[1]))
                {
                    remainder += values[1];
                }

                return new NumberValue(remainder);
            }
            case FunctionId.POWER:
                return ComputePower(values[0], values[1]);
            case FunctionId.RANDBETWEEN:
            {
                // context.akqh.yvq() is called before any argument check, so it runs even when the
                // bounds are then rejected.
                context.akqh.yvq();
                double bottom = values[0];
                double top = values[1];
                if (bottom > top)
                {
                    return ErrorValue.NumberInvalid;
                }

                // Bounds outside the int range use wider arithmetic. Beyond the long range the
                // result is a uniform double between bottom and top. Otherwise both bounds are
                // rounded up to longs, and a NextDouble draw scaled across their gap is rounded up
                // again.
                if (top > int.MaxValue || bottom < int.MinValue)
                {
                    if (top > long.MaxValue || bottom < long.MinValue)
                    {
                        return new NumberValue(bottom + (top - bottom) * DateConverter3.bbyr.NextDouble());
                    }

                    long low = (long)Math.Ceiling(bottom);
                    long high = (long)Math.Ceiling(top);
                    if (low == high)
                    {
                        return new NumberValue(low);
                    }

                    return new NumberValue(Math.Ceiling(low + (high - low) * DateConverter3.bbyr.NextDouble()));
                }

                // Both bounds are rounded up, so a bottom of 1.2 becomes 2; if the rounded bounds
                // are equal, that single value is returned.
                int lower = (int)Math.Ceiling(bottom);
                int upper = (int)Math.Ceiling(top);
                if (lower == upper)
                {
                    return new NumberValue(lower);
                }

                // When top is whole, (int)top equals its ceiling, and upper is raised by one so
                // the range passed to Next ends one past top. A bottom of 1 and top of 6 call
                // Next(1, 7), while a top of 5.5 gives upper 6 and Next(1, 6).
                if ((int)top == upper)
                {
                    upper++;
                }

                return new NumberValue(DateConverter3.bbyr.Next(lower, upper));
            }
            case FunctionId.COMBIN:
            {
                // Negative arguments, or choosing more items than the total, are rejected before
                // both values are truncated to int.
                if (values[0] < 0.0 || values[1] < 0.0 || values[0] < values[1])
                {
                    return ErrorValue.NumberInvalid;
                }

                int total = (int)values[0];
                int chosen = (int)values[1];
                // Computes n!/(k!·(n − k)!) directly from three factorials: COMBIN(5, 2) is
                // 120/(2·6) = 10.
                return new NumberValue(StatisticsHelper.Factorial(total) / (StatisticsHelper.Factorial(chosen) * StatisticsHelper.Factorial(total - chosen)));
            }
            case FunctionId.PERMUT:
            {
                if (values[0] < 0.0 || values[1] < 0.0 || values[0] < values[1])
                {
                    return ErrorValue.NumberInvalid;
                }

                // Uses the same checks as COMBIN, then passes both untruncated values to
                // FallingFactorial.
                return new NumberValue(StatisticalDistributions.FallingFactorial(values[0], values[1]));
            }
            case FunctionId.CHIDIST:
            case FunctionId.CHISQ_DIST_RT:
                // The second argument is truncated to long before it is passed on, and no range
                // check on either argument is made in this method.
                return StatisticalDistributions.UpperTail(values[0], (long)values[1]);
            case FunctionId.CHIINV:
            case FunctionId.CHISQ_INV_RT:
                return StatisticalDistributions.InverseDistribution(values[0], (long)values[1]);
            case FunctionId.TINV:
            case FunctionId.T_INV_2T:
                return StatisticalDistributions.BoundedInverse(values[0], (long)values[1]);
            case FunctionId.ROUND:
                // The digit count is truncated to int, so 1.9 digits acts as 1.
                return new NumberValue(MathUtil.lls(MathUtil.llt(values[0]), (int)values[1]));
            case FunctionId.ROUNDDOWN:
                return new NumberValue(MathUtil.llu(values[0], (int)values[1]));
            case FunctionId.ROUNDUP:
            {
                // Digit counts of -309 or lower are rejected before the int cast.
                if (values[1] <= -309.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                return new NumberValue(MathUtil.llt(values[0], (int)values[1]));
            }
            case FunctionId.MROUND:
            {
                double number = values[0];
                double multiple = values[1];
                // An argument whose magnitude is below 2.2250738585072014E-308, zero included,
                // returns 0 before the sign test, so MROUND(0, -3) is 0 rather than an error.
                if (number < 2.2250738585072014E-308 && number > -2.2250738585072014E-308 || multiple < 2.2250738585072014E-308 && multiple > -2.2250738585072014E-308)
                {
                    return new NumberValue(0.0);
                }

                // Non-zero arguments of opposite sign are rejected.
                if (Math.Sign(number) != Math.Sign(multiple))
                {
                    return ErrorValue.NumberInvalid;
                }

                // The quotient is shifted by 0.5 and truncated toward zero, which rounds halves
                // away from zero when both inputs share a sign. If llt returns 10 for a number of
                // 10 and the multiple is 3, then 10/3 + 0.5 ≈ 3.83 truncates to 3 and the result
                // is 9.
                return new NumberValue(multiple * (int)(MathUtil.llt(number) / multiple + 0.5));
            }
            case FunctionId.FLOOR:
            {
                double number = values[0];
                double significance = values[1];
                // A zero number returns axds before the significance is examined, so FLOOR(0, 0)
                // is not DivByZero.
                if (number == 0.0)
                {
                    return NumberValue.axds;
                }

                if (significance == 0.0)
                {
                    return ErrorValue.DivByZero;
                }

                // The number and the significance must have the same sign. A negative number with
                // a positive significance, or a positive number with a negative one, is
                // NumberInvalid.
                if (number < 0.0)
                {
                    if (significance > 0.0)
                    {
                        return ErrorValue.NumberInvalid;
                    }
                }
                else if (significance < 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                // A significance of magnitude 1 or less multiplies by its reciprocal instead of
                // dividing: FLOOR(2.5, 0.1) computes 2.5 × 10 = 25, truncates and multiplies back
                // by 0.1. Larger significances divide, so FLOOR(7, 2) is 2 × (int)3.5 = 6. Both
                // paths truncate toward zero, so FLOOR(-7, -2) is -6.
                if (significance >= -1.0 && significance <= 1.0)
                {
                    return new NumberValue((int)(number * (1.0 / significance)) * significance);
                }

                return new NumberValue(values[1] * (int)(values[0] / values[1]));
            }
            case FunctionId.CEILING:
            {
                double number = values[0];
                double significance = values[1];
                // Zero in either argument returns axds, so CEILING(5, 0) is not an error here.
                if (number == 0.0 || significance == 0.0)
                {
                    return NumberValue.axds;
                }

                // Only a positive number with a negative significance is rejected; a negative
                // number with a positive significance goes on.
                if (number > 0.0 && significance < 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                // The quotient passes through MathUtil.llt before Math.Ceiling, and the rounded-up
                // count of significances is multiplied back. If llt leaves 2.3 unchanged,
                // CEILING(4.6, 2) gives ceil(2.3) × 2 = 6.
                return new NumberValue(Math.Ceiling(MathUtil.llt(number / significance)) * significance);
            }
            case FunctionId.DOLLARDE:
            {
                if (values[1] < 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                // The fraction is truncated to int after the sign check, so 0.5 becomes 0 and
                // gives DivByZero.
                int fraction = (int)values[1];
                if (fraction == 0)
                {
                    return ErrorValue.DivByZero;
                }

                // The decimal part is read as a numerator over the fraction, then scaled by 10
                // raised to the fraction's digit count. For DOLLARDE(1.02, 16), log10(16) ≈ 1.2
                // floors to 1, so the scale is 10² = 100 and the result is 1 + 0.02/16 × 100 =
                // 1.125.
                return new NumberValue((int)values[0] + values[0] % 1.0 / fraction * Math.Pow(10.0, 1.0 + (int)Math.Floor(Math.Log10(fraction))));
            }
            case FunctionId.DOLLARFR:
            {
                if (values[1] < 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                int fraction = (int)values[1];
                if (fraction == 0)
                {
                    return ErrorValue.DivByZero;
                }

                // Inverse of DOLLARDE with the same scale: DOLLARFR(1.125, 16) gives 1 + 0.125 ×
                // 16 / 100 = 1.02.
                return new NumberValue((int)values[0] + values[0] % 1.0 * fraction / Math.Pow(10.0, 1.0 + (int)Math.Floor(Math.Log10(fraction))));
            }
            case FunctionId.EFFECT:
            {
                // Needs a positive rate and at least one period. The period count is truncated,
                // and (1 + r/n)^n − 1 with r = 0.0525 and n = 4 gives about 0.05354.
                if (values[0] <= 0.0 || values[1] < 1.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                int periods = (int)values[1];
                return new NumberValue(Math.Pow(1.0 + values[0] / periods, periods) - 1.0);
            }
            case FunctionId.NOMINAL:
            {
                if (values[0] <= 0.0 || values[1] < 1.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                int periods = (int)values[1];
                // Inverts EFFECT with ((1 + e)^(1/n) − 1)·n, so 0.05354 over 4 periods returns
                // about 0.0525.
                return new NumberValue((Math.Pow(1.0 + values[0], 1.0 / periods) - 1.0) * periods);
            }
            case FunctionId.BESSELI:
            {
                // A negative order is rejected and the order is truncated to int for the
                // BitStringCodec call; the three Bessel cases that follow use the same rule.
                if (values[1] < 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                return new NumberValue(BitStringCodec.szc(values[0], (int)values[1]));
            }
            case FunctionId.BESSELJ:
            {
                if (values[1] < 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                return new NumberValue(BitStringCodec.szd(values[0], (int)values[1]));
            }
            case FunctionId.BESSELY:
            {
                if (values[1] < 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                return new NumberValue(BitStringCodec.sze(values[0], (int)values[1]));
            }
            case FunctionId.BESSELK:
            {
                if (values[1] < 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                return new NumberValue(BitStringCodec.szf(values[0], (int)values[1]));
            }
            case FunctionId.QUOTIENT:
            {
                if (values[1] == 0.0)
                {
                    return ErrorValue.DivByZero;
                }

                // The int cast truncates toward zero, so QUOTIENT(-7, 2) is -3, not -4.
                return new NumberValue((int)(values[0] / values[1]));
            }
            case FunctionId.T_DIST_2T:
                // The last argument to TailProbability is 2 here and 1 for T_DIST_RT, while TDIST
                // passes its own third argument truncated to int.
                return StatisticalDistributions.TailProbability(values[0], values[1], 2);
            case FunctionId.T_DIST_RT:
                return StatisticalDistributions.TailProbability(values[0], values[1], 1);
            case FunctionId.CRITBINOM:
                // The first argument is truncated to int; the other two are passed unchanged.
                return StatisticalDistributions.BinomialQuantile((int)values[0], values[1], values[2]);
            case FunctionId.SLN:
            case FunctionId.STANDARDIZE:
            {
                // SLN and STANDARDIZE share (a − b)/c. Cost 10000, salvage 1000 and life 9 give
                // 1000, and x 42, mean 40 and deviation 1.5 give about 1.333. A zero third
                // argument gives DivByZero.
                if (values[2] == 0.0)
                {
                    return ErrorValue.DivByZero;
                }

                return new NumberValue((values[0] - values[1]) / values[2]);
            }
            case FunctionId.FDIST:
            case FunctionId.F_DIST_RT:
                // Both degree arguments are truncated to long, and true is always passed as the
                // final argument, whereas F_DIST in EvaluateDistribution passes the worksheet's
                // flag.
                return StatisticalDistributions.FDistribution(values[0], (long)values[1], (long)values[2], true);
            case FunctionId.FINV:
            case FunctionId.F_INV_RT:
                return StatisticalDistributions.GuardedValue(values[0], (long)values[1], (long)values[2]);
            case FunctionId.NEGBINOMDIST:
            {
                // All three arguments must be non-negative and the probability at most 1. The
                // failure count is not truncated, so the loop runs once for each whole step below
                // it.
                if (values[0] < 0.0 || values[1] < 0.0 || values[2] < 0.0 || values[2] > 1.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                double failure = 1.0 - values[2];
                double probability = Math.Pow(values[2], values[1]);
                // Builds C(f + s − 1, f)·p^s·(1 − p)^f one factor at a time: each step multiplies
                // by (step + s)/(step + 1) and by 1 − p. With f = 1, s = 2 and p = 0.5, the start
                // is 0.25 and one step multiplies by 2 × 0.5, giving 0.25.
                for (double step = 0.0; step < values[0]; step += 1.0)
                {
                    probability *= (step + values[1]) / (step + 1.0) * failure;
                }

                return new NumberValue(probability);
            }
            case FunctionId.CONFIDENCE:
            case FunctionId.CONFIDENCE_NORM:
            {
                // Alpha must lie strictly between 0 and 1, the deviation must be positive and the
                // size at least 1.
                if (values[0] <= 0.0 || values[0] >= 1.0 || values[1] <= 0.0 || values[2] < 1.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                // axyd is evaluated at 1 − alpha/2, and the result is scaled by deviation/√size.
                // Alpha 0.05, deviation 2.5 and size 50 pass 0.975 to axyd and divide 2.5 by about
                // 7.071.
                return new NumberValue(NormalDistribution.axyd(1.0 - values[0] * 0.5) * values[1] / Math.Sqrt(values[2]));
            }
            case FunctionId.TIME:
            {
                // Each part is truncated to int before the parts are combined into hours, so
                // minutes and seconds may carry into hours or subtract from them; only a negative
                // total is rejected.
                double hours = (int)values[0] + (int)values[1] / 60.0 + (int)values[2] / 3600.0;
                if (hours < 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                hours /= 24.0;
                // A total of one full day or more keeps only its fraction. TIME(27, 0, 0) is 27/24
                // = 1.125, reduced to 0.125, and TIME(12, 30, 0) is 12.5/24 ≈ 0.5208.
                if (hours >= 1.0)
                {
                    hours -= (int)hours;
                }

                return new NumberValue(hours);
            }
            case FunctionId.DATE:
            {
                if (values[0] < 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                int year = (int)values[0];
                // Years below 1900 are taken as offsets from 1900, so 108 is read as 1900 + 108.
                if (year < 1900)
                {
                    year += 1900;
                }

                try
                {
                    // Starting from DateTime.MinValue and adding year − 1 years, month − 1 months
                    // and day − 1 days lets months and days outside their usual range roll into
                    // neighbouring months and years. Zero and negative months or days roll
                    // backward.
                    DateTime date = DateTime.MinValue;
                    date = date.AddYears(year - 1);
                    date = date.AddMonths((int)values[1] - 1);
                    date = date.AddDays((int)values[2] - 1);
                    // context.akqp turns the DateTime into a serial number; a negative serial is
                    // not accepted and falls through to NumberInvalid.
                    double serial = context.akqp(date);
                    if (serial >= 0.0)
                    {
                        return ValueFactory2.CreateDoubleValue(serial);
                    }
                }
                catch (Exception ex)
                {
                    // DateTime arithmetic throws ArgumentOutOfRangeException when a result leaves
                    // its range, such as a year past 9999. Any such exception is passed to
                    // ErrorLogger.bxti, and the result is NumberInvalid.
                    ErrorLogger.bxti(ex);
                }

                return ErrorValue.NumberInvalid;
            }
            case FunctionId.GAMMAINV:
            case FunctionId.GAMMA_INV:
                return StatisticalDistributions.GammaCdf(values[0], values[1], values[2]);
            case FunctionId.LOGINV:
            {
                // The probability must lie strictly inside 0 to 1 and the deviation must be
                // positive; the result is e raised to mean + deviation·axyd(probability).
                if (values[0] <= 0.0 || values[0] >= 1.0 || values[2] <= 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                return new NumberValue(Math.Exp(values[1] + values[2] * NormalDistribution.axyd(values[0])));
            }
            case FunctionId.NORMINV:
            case FunctionId.NORM_INV:
            {
                // Same checks as LOGINV, applied before the three-argument axyd is called without
                // exponentiation.
                if (values[0] <= 0.0 || values[0] >= 1.0 || values[2] <= 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                return new NumberValue(NormalDistribution.axyd(values[0], values[1], values[2]));
            }
            case FunctionId.LOGNORMDIST:
            {
                // Needs x > 0 and a positive deviation. The standardised log (ln x −
                // mean)/deviation goes to axye, so x = e^mean always passes 0.
                if (values[0] <= 0.0 || values[2] <= 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                return new NumberValue(NormalDistribution.axye((Math.Log(values[0]) - values[1]) / values[2]));
            }
            case FunctionId.LOGNORM_INV:
            {
                // Same checks as LOGINV; the three-argument axyd result is exponentiated.
                if (values[0] <= 0.0 || values[0] >= 1.0 || values[2] <= 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                return new NumberValue(Math.Exp(NormalDistribution.axyd(values[0], values[1], values[2])));
            }
            case FunctionId.TDIST:
                // The third argument is truncated to int before it reaches TailProbability.
                return StatisticalDistributions.TailProbability(values[0], values[1], (int)values[2]);
            case FunctionId.HYPGEOMDIST:
                return StatisticalDistributions.HypergeometricProbability(values[0], values[1], values[2], values[3]);
            case FunctionId.SYD:
            {
                // The period must be positive and no greater than the life. (cost − salvage)·(life
                // − period + 1)·2/(life·(life + 1)) with cost 30000, salvage 7500, life 10 and
                // period 1 gives 22500 × 10 × 2 / 110 ≈ 4090.91.
                if (values[3] <= 0.0 || values[2] < values[3])
                {
                    return ErrorValue.NumberInvalid;
                }

                return new NumberValue((values[0] - values[1]) * (values[2] - values[3] + 1.0) * 2.0 / (values[2] * (values[2] + 1.0)));
            }
            case FunctionId.ISPMT:
            {
                // Only values[2] is checked for zero. The result is values[0] × values[3] ×
                // (values[1]/values[2] − 1), so 0.1, 1, 4 and 1000 give 0.1 × 1000 × (0.25 − 1) =
                // -75.
                if (values[2] == 0.0)
                {
                    return ErrorValue.DivByZero;
                }

                return new NumberValue(values[0] * values[3] * (values[1] / values[2] - 1.0));
            }
            default:
            {
                // A null result tells the caller this method has no case for the function.
                return null;
            }
        }
    }

    /// <summary>
    /// Handles functions that take two dates and a rate. The first three arguments are tested with
    /// pef() before any conversion, and a match gives NotAvailable. The dates come from args 0 and
    /// 1 and the rate from args 2.
    /// </summary>
    public static Cell2 EvaluateTreasuryBill(FunctionId function, Cell2[] args, EvalContext context)
    {
        for (int j = 0; j < 3; j++)
        {
            if (args[j].pef())
            {
                return ErrorValue.NotAvailable;
            }
        }

        DateTime[] dates = new DateTime[2];
        ErrorValue error = ValueFactory2.FillDateArgs(args, context, 0, dates, ArgFlags.All);
        if (error != null)
        {
            return error;
        }

        double[] rate = new double[1];
        error = ValueFactory2.FillDoubleArgs(args, context, 2, rate, ArgFlags.All);
        if (error != null)
        {
            return error;
        }

        // Rejects a rate that is not positive, a first date after the second, or a second date
        // more than one year after the first. The Year > 9998 test comes before AddYears(1), and
        // || stops at the first true test, so AddYears is never asked to leave year 9999, where
        // DateTime would throw.
        if (rate[0] <= 0.0 || dates[0] > dates[1] || dates[0].Year > 9998 || dates[0].AddYears(1) < dates[1])
        {
            return ErrorValue.NumberInvalid;
        }

        switch (function)
        {
            case FunctionId.TBILLEQ:
                return new NumberValue(FinancialMath.BillYieldFromDiscount(dates[0], dates[1], rate[0]));
            case FunctionId.TBILLPRICE:
                return new NumberValue(FinancialMath.BillPriceFromDiscount(dates[0], dates[1], rate[0]));
            case FunctionId.TBILLYIELD:
                return new NumberValue(FinancialMath.BillYieldFromPrice(dates[0], dates[1], rate[0]));
            default:
            {
                return null;
            }
        }
    }

    /// <summary>
    /// All six arguments are tested with pef() first and then converted together with
    /// ArgFlags.Double; the switch fills result for the two cumulative functions.
    /// </summary>
    public static Cell2 EvaluateCumulativeLoan(FunctionId function, Cell2[] args, EvalContext context)
    {
        for (int j = 0; j < 6; j++)
        {
            if (args[j].pef())
            {
                return ErrorValue.NotAvailable;
            }
        }

        double[] values = new double[6];
        ErrorValue error = ValueFactory2.FillDoubleArgs(args, context, 0, values, ArgFlags.Double);
        if (error != null)
        {
            return error;
        }

        // Rate, period count and present value must be positive. values[3] must be positive and no
        // greater than values[4]. values[5] must be exactly 0 or 1 and is passed on as a bool that
        // is true for 1.
        if (values[0] <= 0.0 || values[1] <= 0.0 || values[2] <= 0.0 || values[3] <= 0.0 || values[3] > values[4] || values[5] != 0.0 && values[5] != 1.0)
        {
            return ErrorValue.NumberInvalid;
        }

        double result = 0.0;
        switch (function)
        {
            case FunctionId.CUMPRINC:
                result = FinancialMath.SumPrincipalPeriods(values[0], values[1], values[2], (int)values[3], (int)values[4], values[5] != 0.0);
                break;
            case FunctionId.CUMIPMT:
                result = FinancialMath.SumInterestPeriods(values[0], values[1], values[2], (int)values[3], (int)values[4], values[5] != 0.0);
                break;
        }

        // An id with no case leaves result at 0, which is still handed to CreateNumberOrError.
        return ValueFactory2.CreateNumberOrError(result);
    }

    /// <summary>
    /// Converts count doubles from the start of args and then one boolean from args[count], which
    /// every case reads as cumulative[0]. The flag must therefore sit directly after the numeric
    /// arguments.
    /// </summary>
    public static Cell2 EvaluateDistribution(FunctionId function, Cell2[] args, EvalContext context, ArgFlags flags, int count)
    {
        double[] values = new double[count];
        ErrorValue error = ValueFactory2.FillDoubleArgs(args, context, 0, values, flags);
        if (error != null)
        {
            return error;
        }

        bool[] cumulative = new bool[1];
        error = ValueFactory2.FillBoolArgs(args, context, count, cumulative);
        if (error != null)
        {
            return error;
        }

        switch (function)
        {
            case FunctionId.NORM_S_DIST:
                return new NumberValue(NormalDistribution.axyd(values[0], 0.0, 1.0, cumulative[0]));
            case FunctionId.EXPONDIST:
            {
                // x must be non-negative and λ positive. The cumulative form is 1 − e^(−λx) and
                // the other form λ·e^(−λx), so x = 0.2 and λ = 10 give about 0.8647 and 1.3534.
                if (values[0] < 0.0 || values[1] <= 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                return new NumberValue(cumulative[0] ? 1.0 - Math.Exp(-values[1] * values[0]) : values[1] * Math.Exp(-values[1] * values[0]));
            }
            case FunctionId.POISSON:
            case FunctionId.POISSON_DIST:
            {
                if (values[0] < 0.0 || values[1] < 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                // A mean of 0 gives 1 for the cumulative form or when x is 0, and 0 otherwise, so
                // the loop below never runs with a zero mean.
                if (values[1] == 0.0)
                {
                    return new NumberValue((cumulative[0] || values[0] == 0.0) ? 1.0 : 0.0);
                }

                // The event count is truncated. The cumulative form sums
                // e^(−mean)·mean^k/FallingFactorial(k, k) for every k from 0 to the count, while
                // the other form evaluates only the final term.
                int events = (int)values[0];
                if (cumulative[0])
                {
                    double sum = 0.0;
                    for (int k = 0; k <= events; k++)
                    {
                        sum += Math.Exp(0.0 - values[1]) * Math.Pow(values[1], k) / StatisticalDistributions.FallingFactorial(k, k);
                    }

                    return new NumberValue(sum);
                }

                return new NumberValue(Math.Exp(0.0 - values[1]) * Math.Pow(values[1], events) / StatisticalDistributions.FallingFactorial(events, events));
            }
            case FunctionId.CHISQ_DIST:
                return StatisticalDistributions.ChiSquareCdf(values[0], values[1], cumulative[0]);
            case FunctionId.BINOM_DIST:
            case FunctionId.BINOMDIST:
                // Both counts are truncated to int; the probability and the flag are passed
                // unchanged.
                return StatisticalDistributions.BinomialProbability((int)values[0], (int)values[1], values[2], cumulative[0]);
            case FunctionId.WEIBULL_DIST:
            case FunctionId.WEIBULL:
            {
                // x must be non-negative, and both shape parameters must be positive.
                if (values[0] < 0.0 || values[1] <= 0.0 || values[2] <= 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                return new NumberValue(StatisticalDistributions.WeibullDistribution(values[0], values[1], values[2], cumulative[0]));
            }
            case FunctionId.NORM_DIST:
            case FunctionId.NORMDIST:
            {
                // Only the deviation is checked, and it must be positive; the mean and x may be
                // any value.
                if (values[2] <= 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                return new NumberValue(NormalDistribution.axyd(values[0], values[1], values[2], cumulative[0]));
            }
            case FunctionId.GAMMA_DIST:
            case FunctionId.GAMMADIST:
                return StatisticalDistributions.GammaDistribution(values[0], values[1], values[2], cumulative[0]);
            case FunctionId.F_DIST:
                return StatisticalDistributions.FDistribution(values[0], (long)values[1], (long)values[2], cumulative[0]);
            case FunctionId.LOGNORM_DIST:
            {
                if (values[0] <= 0.0 || values[2] <= 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                // The cumulative form passes the standardised log to axye, as LOGNORMDIST does.
                // The other form evaluates axyd at ln x with the flag false and divides that by x.
                if (cumulative[0])
                {
                    return new NumberValue(NormalDistribution.axye((Math.Log(values[0]) - values[1]) / values[2]));
                }

                return new NumberValue(NormalDistribution.axyd(Math.Log(values[0]), values[1], values[2], false) / values[0]);
            }
            case FunctionId.NEGBINOM_DIST:
            {
                // Same checks and the same incremental product as NEGBINOMDIST in
                // ComputeMathFunction.
                if (values[0] < 0.0 || values[1] < 0.0 || values[2] < 0.0 || values[2] > 1.0)
                {
                    return ErrorValue.NumberInvalid;
                }

                double failure = 1.0 - values[2];
                double probability = Math.Pow(values[2], values[1]);
                for (double step = 0.0; step < values[0]; step += 1.0)
                {
                    probability *= (step + values[1]) / (step + 1.0) * failure;
                }

                return new NumberValue(probability);
            }
            case FunctionId.HYPGEOM_DIST:
                return StatisticalDistributions.HypergeometricProbability(values[0], values[1], values[2], values[3]);
            default:
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Converts count arguments to strings, then measures or transforms the first one. LENB,
    /// WIDECHAR and EVBERA depend on context.akqh.ytx, and CODE depends on the encoding in
    /// context.akqh.ytw.
    /// </summary>
    public static Cell2 EvaluateTextFunction(FunctionId function, Cell2[] args, EvalContext context, int count)
    {
        string[] texts = new string[count];
        ErrorValue error = ValueFactory2.FillStringArgs(args, context, 0, texts);
        if (error != null)
        {
            return error;
        }

        switch (function)
        {
            case FunctionId.LEN:
                return new NumberValue(texts[0].Length);
            case FunctionId.LENB:
            {
                // The byte count from ytw is used only when ytx is set and an encoding exists;
                // otherwise the UTF-16 length is returned.
                if (context.akqh.ytx && context.akqh.ytw != null)
                {
                    return new NumberValue(context.akqh.ytw.GetByteCount(texts[0]));
                }

                return new NumberValue(texts[0].Length);
            }
            case FunctionId.WIDECHAR:
            {
                // The TextFinder conversion runs only when ytx is set; otherwise the text is
                // returned unchanged.
                if (context.akqh.ytx)
                {
                    return new SortKey(TextFinder.beps(texts[0]));
                }

                return new SortKey(texts[0]);
            }
            case FunctionId.EVBERA:
            {
                if (context.akqh.ytx)
                {
                    return new SortKey(TextFinder.bepr(texts[0]));
                }

                return new SortKey(texts[0]);
            }
            case FunctionId.UPPER:
                // ToUpper and ToLower called without arguments use the current culture's casing
                // rules.
                return new SortKey(texts[0].ToUpper());
            case FunctionId.LOWER:
                return new SortKey(texts[0].ToLower());
            case FunctionId.TRIM:
                return new SortKey(TextFinder.beps(texts[0], (int)context.akqh.ytm.bryq()));
            case FunctionId.CLEAN:
                return new SortKey(TextFinder.bepu(texts[0]));
            case FunctionId.CODE:
            {
                // An empty string has no first character, so it gives aell.
                if (texts[0].Length < 1)
                {
                    return ErrorValue.aell;
                }

                // Without an encoding the first UTF-16 code unit is returned, so 'A' gives 65.
                if (context.akqh.ytw == null)
                {
                    return new NumberValue(texts[0][0]);
                }

                char c = texts[0][0];
                byte[] bytes = context.akqh.ytw.GetBytes(new char[1] { c });
                // For code pages 50220–50222, an encoded character longer than three bytes whose
                // first byte is 27 is read from index 3 onward. If the second byte is 40, the code
                // is the single byte at index 3.
                if (bytes.Length > 3)
                {
                    if (bytes[0] == 27 && context.akqh.ytw.CodePage >= 50220 && context.akqh.ytw.CodePage <= 50222)
                    {
                        if (bytes[1] == 40)
                        {
                            return new NumberValue(bytes[3]);
                        }

                        // Characters from U+FF61 to U+FF9F are encoded again with the
                        // StringPool-named encoding, and then fall through to the generic one- or
                        // two-byte path instead of returning here.
                        if (c >= '\uFF61' && c <= '\uFF9F')
                        {
                            bytes = Encoding.GetEncoding(StringPool.Lookup(-187825530)).GetBytes(new char[1] { c });
                        }
                        else
                        {
                            // Swapping bytes 3 and 4 on little-endian hardware makes ToUInt16 read
                            // byte 3 as the high byte on every platform.
                            if (BitConverter.IsLittleEndian)
                            {
                                byte swap = bytes[3];
                                bytes[3] = bytes[4];
                                bytes[4] = swap;
                            }

                            return new NumberValue(BitConverter.ToUInt16(bytes, 3));
                        }
                    }
                }

                // A single-byte result returns that byte as the code.
                if (bytes.Length < 2)
                {
                    return new NumberValue(bytes[0] & 0xFF);
                }

                // With two or more bytes, the first two are combined high byte first by the same
                // swap: the bytes 130 and 160 give 130 × 256 + 160 = 33440, the code that CHAR
                // turns back into those bytes.
                if (BitConverter.IsLittleEndian)
                {
                    byte swap = bytes[0];
                    bytes[0] = bytes[1];
                    bytes[1] = swap;
                }

                return new NumberValue(BitConverter.ToUInt16(bytes, 0));
            }
            case FunctionId.UNICODE:
            {
                if (texts[0].Length < 1)
                {
                    return ErrorValue.aell;
                }

                // char.ConvertToUtf32 joins a surrogate pair at the start into one code point, so
                // a character outside the basic plane gives its full value rather than its first
                // surrogate.
                return new NumberValue(char.ConvertToUtf32(texts[0], 0));
            }
            case FunctionId.PROPER:
                return new SortKey(TextFinder.bept(texts[0]));
            case FunctionId.BIN2DEC:
            {
                // An empty string returns axds. Otherwise BitStringCodec.szc returns either a
                // string to convert or null, and null is reported as NumberInvalid.
                string digits = texts[0];
                if (digits.Length == 0)
                {
                    return NumberValue.axds;
                }

                digits = BitStringCodec.szc(digits);
                if (digits == null)
                {
                    return ErrorValue.NumberInvalid;
                }

                // The converted digits come back as text and are read with double.Parse, which
                // uses the current culture. OCT2DEC and HEX2DEC follow the same steps with szd,
                // sze and bases 8 and 16.
                return new NumberValue(double.Parse(BitStringCodec.szc(digits, 2, 10)));
            }
            case FunctionId.OCT2DEC:
            {
                string digits = texts[0];
                if (digits.Length == 0)
                {
                    return NumberValue.axds;
                }

                digits = BitStringCodec.szd(digits);
                if (digits == null)
                {
                    return ErrorValue.NumberInvalid;
                }

                return new NumberValue(double.Parse(BitStringCodec.szc(digits, 8, 10)));
            }
            case FunctionId.HEX2DEC:
            {
                string digits = texts[0];
                if (digits.Length == 0)
                {
                    return NumberValue.axds;
                }

                digits = BitStringCodec.sze(digits);
                if (digits == null)
                {
                    return ErrorValue.NumberInvalid;
                }

                return new NumberValue(double.Parse(BitStringCodec.szc(digits, 16, 10)));
            }
            case FunctionId.ENCODEURL:
            {
                string text = texts[0];
                // An empty input returns the shared empty SortKey at once.
                if (text.Length == 0)
                {
                    return SortKey.Empty;
                }

                // The builder is created only when the first character needing escape is found.
                // copied marks how much of the original text has been written; it stays 0 while
                // nothing needs escaping, so the input can then be returned unchanged.
                System.Text.StringBuilder stringBuilder = null;
                int copied = 0;
                char[] chars = new char[1];
                for (int j = 0; j < text.Length; j++)
                {
                    char c = text[j];
                    // Only ASCII letters, digits, '-', '.' and '_' pass through unchanged; every
                    // other character, including space and '~', is percent-encoded.
                    if ((c < 'a' || c > 'z') && (c < 'A' || c > 'Z') && (c < '0' || c > '9') && c != '-' && c != '.' && c != '_')
                    {
                        if (copied == 0)
                        {
                            stringBuilder = new System.Text.StringBuilder(text.Length + 32);
                        }

                        // Unescaped text between copied and j is written out before the escape,
                        // and copied then moves past the current character either way. For "a b",
                        // the space at j = 1 writes "a", sets copied to 2 and adds %20; the
                        // trailing "b" is written after the loop.
                        if (copied < j)
                        {
                            stringBuilder.Append(text, copied, j - copied);
                            copied = j + 1;
                        }
                        else
                        {
                            copied++;
                        }

                        chars[0] = c;
                        // Each UTF-16 unit is encoded to UTF-8 on its own, and each byte becomes %
                        // plus two uppercase hex digits: 'é' gives the bytes 195 and 169, written
                        // %C3%A9.
                        byte[] bytes = Encoding.UTF8.GetBytes(chars);
                        foreach (byte b in bytes)
                        {
                            stringBuilder.Append('%');
                            // The high nibble is written first; nibbles 10 to 15 map to 'A' to 'F'
                            // through 65 + (nibble − 10), and smaller ones are appended as decimal
                            // digits.
                            int nibble = b >> 4;
                            if (nibble < 10)
                            {
                                stringBuilder.Append(nibble);
                            }
                            else
                            {
                                stringBuilder.Append((char)(65 + (nibble - 10)));
                            }

                            nibble = (b & 0xF);
                            if (nibble < 10)
                            {
                                stringBuilder.Append(nibble);
                            }
                            else
                            {
                                stringBuilder.Append((char)(65 + (nibble - 10)));
                            }
                        }
                    }
                }

                // copied is still 0 only if nothing was escaped, in which case the original string
                // is returned.
                if (copied == 0)
                {
                    return new SortKey(text);
                }

                if (copied < text.Length)
                {
                    stringBuilder.Append(text, copied, text.Length - copied);
                }

                return new SortKey(stringBuilder.ToString());
            }
            case FunctionId.EXACT:
            {
                // string.Equals compares ordinally and case-sensitively; differing texts give ayqy
                // and identical ones give ayqx.
                if (!texts[0].Equals(texts[1]))
                {
                    return BoolValue.ayqy;
                }

                return BoolValue.ayqx;
            }
            default:
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Converts count arguments into iri values through FillCriteriaArgs. Complex results are
    /// returned as text through ToString, while IMAGINARY, IMREAL, IMARGUMENT and IMABS return
    /// numbers.
    /// </summary>
    public static Cell2 EvaluateComplexFunction(FunctionId function, Cell2[] args, EvalContext context, int count)
    {
        iri[] numbers = new iri[count];
        ErrorValue error = ValueFactory2.FillCriteriaArgs(args, context, 0, numbers);
        if (error != null)
        {
            return error;
        }

        switch (function)
        {
            case FunctionId.IMSQRT:
                return new SortKey(numbers[0].bsww().ToString());
            case FunctionId.IMSIN:
                return new SortKey(numbers[0].bswx().ToString());
            case FunctionId.IMLOG2:
            {
                // factor is the real value log2(e) ≈ 1.4427 with a zero imaginary part, and it is
                // passed to bswt after bswv; IMLOG10 uses the same chain with log10(e) ≈ 0.4343.
                iri factor = new iri(Math.Log(Math.E, 2.0), 0.0);
                return new SortKey(numbers[0].bswv().bswt(factor).ToString());
            }
            case FunctionId.IMLOG10:
            {
                iri factor = new iri(Math.Log10(Math.E), 0.0);
                return new SortKey(numbers[0].bswv().bswt(factor).ToString());
            }
            case FunctionId.IMLN:
                return new SortKey(numbers[0].bswv().ToString());
            case FunctionId.IMEXP:
                return new SortKey(numbers[0].bswz().ToString());
            case FunctionId.IMCOS:
                return new SortKey(numbers[0].bswy().ToString());
            case FunctionId.IMCONJUGATE:
                return new SortKey(numbers[0].bsxa().ToString());
            case FunctionId.IMAGINARY:
                return new NumberValue(numbers[0].bswr());
            case FunctionId.IMREAL:
                return new NumberValue(numbers[0].bswq());
            case FunctionId.IMARGUMENT:
                return new NumberValue(numbers[0].bswu());
            case FunctionId.IMABS:
                return new NumberValue(numbers[0].bswt());
            case FunctionId.IMSUB:
                // IMSUB and IMDIV read numbers[1], so count must be at least 2 for them.
                return new SortKey(numbers[0].bswr(numbers[1]).ToString());
            case FunctionId.IMDIV:
                return new SortKey(numbers[0].bswu(numbers[1]).ToString());
            default:
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Raises value to exponent with special cases for sign and range, and returns an ErrorValue
    /// where the power is not accepted; the POWER case in ComputeMathFunction calls it.
    /// </summary>
    internal static Cell2 ComputePower(double value, double exponent)
    {
        // When IsNormalDouble(value) holds, the sign of the exponent alone decides: negative gives
        // DivByZero, positive gives axds and zero gives NumberInvalid.
        if (NumericText.IsNormalDouble(value))
        {
            if (exponent < 0.0)
            {
                return ErrorValue.DivByZero;
            }

            if (exponent > 0.0)
            {
                return NumberValue.axds;
            }

            return ErrorValue.NumberInvalid;
        }

        if (value < 0.0)
        {
            // For a negative base, IsNormalDouble(exponent) returns axdt directly.
            if (NumericText.IsNormalDouble(exponent))
            {
                return NumberValue.axdt;
            }

            // An exponent strictly between -1 and 1 is allowed only when it is the reciprocal of
            // an odd integer; the root of the magnitude is then negated. (-8)^(1/3) has reciprocal
            // 3, which is odd, and gives -(8^(1/3)) = -2, while (-8)^0.5 has reciprocal 2, which
            // is even, and is NumberInvalid.
            if (exponent < 1.0 && exponent > -1.0)
            {
                double reciprocal = 1.0 / exponent;
                int root = (int)reciprocal;
                if (reciprocal - root > 1E-15 || root % 2 == 0)
                {
                    return ErrorValue.NumberInvalid;
                }

                double negated = 0.0 - Math.Pow(0.0 - value, exponent);
                if (double.IsNaN(negated))
                {
                    return ErrorValue.NumberInvalid;
                }

                return new NumberValue(negated);
            }
        }

        // The remaining cases use Math.Pow, which returns NaN for a negative base with a
        // non-integer exponent such as (-8)^1.5; that NaN becomes NumberInvalid.
        double result = Math.Pow(value, exponent);
        if (double.IsNaN(result))
        {
            return ErrorValue.NumberInvalid;
        }

        return new NumberValue(result);
    }

    /// <summary>
    /// Only text is parsed. The string goes to aahe on context.akqh.ytm.bryv(), and if that result
    /// is non-null the parsed style is read back through aahg().
    /// </summary>
    public static Cell2 EvaluateDateTimeValue(FunctionId function, Cell2 value, EvalContext context)
    {
        value = value.pvj(context);
        switch (value.ped())
        {
            case ValueKind4.String:
            {
                if (context.akqh.ytm.bryv().aahe(((SortKey)value).Text()) != null)
                {
                    StyleRecord style = context.akqh.ytm.bryv().aahg();
                    // The style must pass IsWithinDateSystem for context.akqh.yto.
                    // DateTime-category values are turned into a serial with context.akqp, and
                    // other values are used as numbers.
                    if (style.IsWithinDateSystem(context.akqh.yto))
                    {
                        double serial = ((style.GetCategory() != CellKind3.DateTime) ? ((double)style.abdq()) : context.akqp((DateTime)style.abdq()));
                        switch (function)
                        {
                            case FunctionId.TIMEVALUE:
                                // TIMEVALUE keeps the fraction of the serial and DATEVALUE its
                                // truncated whole part, so a serial of 100.75 gives 0.75 and 100.
                                return new NumberValue(serial - (int)serial);
                            case FunctionId.DATEVALUE:
                                return new NumberValue((int)serial);
                        }
                    }
                }

                // Unparsed text, a style outside the date system, or an id other than these two
                // all end here with aell.
                return ErrorValue.aell;
            }
            case ValueKind4.Error:
                // An error passes through unchanged; every other non-text kind gives aell.
                return value;
            default:
                return ErrorValue.aell;
        }
    }

    /// <summary>
    /// Reads textCount strings from the start of args and numberCount doubles straight after them.
    /// REPLACE and REPLACEB read one more string from args[3], so they expect one text and two
    /// numbers before it.
    /// </summary>
    public static Cell2 EvaluateStringEdit(FunctionId function, Cell2[] args, EvalContext context, int textCount, int numberCount, ArgFlags flags)
    {
        double[] numbers;
        string[] texts = new string[textCount];
        ErrorValue error = ValueFactory2.FillStringArgs(args, context, 0, texts);
        if (error != null)
        {
            return error;
        }

        numbers = new double[numberCount];
        error = ValueFactory2.FillDoubleArgs(args, context, textCount, numbers, flags);
        if (error != null)
        {
            return error;
        }

        switch (function)
        {
            case FunctionId.REPT:
            {
                // A negative count gives aell; the count is then truncated.
                if (numbers[0] < 0.0)
                {
                    return ErrorValue.aell;
                }

                int times = (int)numbers[0];
                // The result is limited to 32767 characters. This check comes before the
                // empty-text test, so an empty text with a huge count is still rejected here.
                if (texts[0].Length * times > 32767)
                {
                    return ErrorValue.aell;
                }

                if (texts[0].Length < 1)
                {
                    return new SortKey(string.Empty);
                }

                char[] repeated = new char[texts[0].Length * times];
                char[] source = texts[0].ToCharArray();
                // The source is copied into consecutive slots: "ab" repeated 3 times fills 6 chars
                // as "ababab".
                for (int j = 0; j < times; j++)
                {
                    Array.Copy(source, 0, repeated, j * source.Length, source.Length);
                }

                return new SortKey(new string(repeated));
            }
            case FunctionId.MID:
            {
                // A start below 1 or a negative length gives aell. start is 1-based, so
                // MID("hello", 2, 3) uses index 1 and returns "ell". A start past the end, or a
                // length of 0, returns an empty string.
                if (numbers[0] < 1.0 || numbers[1] < 0.0)
                {
                    return ErrorValue.aell;
                }

                int start = (int)numbers[0];
                int length = (int)numbers[1];
                start--;
                if (length > 0 && start < texts[0].Length)
                {
                    // Math.Min clips the length to what remains, so MID("hello", 4, 10) returns
                    // "lo".
                    return new SortKey(texts[0].Substring(start, Math.Min(length, texts[0].Length - start)));
                }

                return new SortKey(string.Empty);
            }
            case FunctionId.MIDB:
            {
                if (numbers[0] < 1.0 || numbers[1] < 0.0)
                {
                    return ErrorValue.aell;
                }

                // Start and length are truncated to int and passed with the text to
                // TextFinder.bepr.
                return new SortKey(TextFinder.bepr(texts[0], (int)numbers[0], (int)numbers[1]));
            }
            case FunctionId.REPLACE:
            {
                if (numbers[0] < 1.0 || numbers[1] < 0.0)
                {
                    return ErrorValue.aell;
                }

                string[] newText = new string[1];
                error = ValueFactory2.FillStringArgs(args, context, 3, newText);
                if (error != null)
                {
                    return error;
                }

                int start = (int)numbers[0];
                int length = (int)numbers[1];
                // A start past the end appends the new text, so REPLACE("abc", 5, 1, "X") gives
                // "abcX".
                if (start > texts[0].Length)
                {
                    return new SortKey(texts[0] + newText[0]);
                }

                start--;
                // When the replaced span ends inside the text, the result is the prefix, the new
                // text and then the tail after start + length. REPLACE("abcdef", 2, 3, "X") copies
                // "a", then "X", then "ef", giving "aXef" of length 6 − 3 + 1.
                if (start + length < texts[0].Length)
                {
                    char[] oldChars = texts[0].ToCharArray();
                    char[] newChars = newText[0].ToCharArray();
                    char[] result = new char[oldChars.Length - length + newChars.Length];
                    if (start > 0)
                    {
                        Array.Copy(oldChars, 0, result, 0, start);
                    }

                    Array.Copy(newChars, 0, result, start, newChars.Length);
                    Array.Copy(oldChars, start + length, result, start + newChars.Length, oldChars.Length - start - length);
                    return new SortKey(new string(result));
                }

                // A span that reaches or passes the end drops the rest of the text: REPLACE("abc",
                // 2, 5, "X") gives "aX".
                return new SortKey(texts[0].Substring(0, start) + newText[0]);
            }
            case FunctionId.REPLACEB:
            {
                if (numbers[0] < 1.0 || numbers[1] < 0.0)
                {
                    return ErrorValue.aell;
                }

                string[] newText = new string[1];
                error = ValueFactory2.FillStringArgs(args, context, 3, newText);
                if (error != null)
                {
                    return error;
                }

                return new SortKey(TextFinder.bepr(texts[0], (int)numbers[0], (int)numbers[1], newText[0]));
            }
            default:
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Converts count booleans and looks only at the first: false gives ayqx and true gives ayqy.
    /// </summary>
    public static Cell2 EvaluateLogicalValue(FunctionId function, Cell2[] args, EvalContext context, int count)
    {
        bool[] flags = new bool[count];
        ErrorValue error = ValueFactory2.FillBoolArgs(args, context, 0, flags);
        if (error != null)
        {
            return error;
        }

        if (!flags[0])
        {
            return BoolValue.ayqx;
        }

        return BoolValue.ayqy;
    }

    /// <summary>
    /// Reads one iri from args[0] and a real exponent from args[1].
    /// </summary>
    public static Cell2 EvaluateComplexPower(Cell2[] args, EvalContext context)
    {
        iri[] numbers = new iri[1];
        ErrorValue error = ValueFactory2.FillCriteriaArgs(args, context, 0, numbers);
        if (error != null)
        {
            return error;
        }

        double[] exponent = new double[1];
        error = ValueFactory2.FillDoubleArgs(args, context, 1, exponent, ArgFlags.All);
        if (error != null)
        {
            return error;
        }

        // A base of 0 + 0i with a negative exponent is rejected; every other base goes to bswt
        // with the exponent and is returned as text.
        if (numbers[0].bswq() == 0.0 && numbers[0].bswr() == 0.0 && exponent[0] < 0.0)
        {
            return ErrorValue.NumberInvalid;
        }

        return new SortKey(numbers[0].bswt(exponent[0]).ToString());
    }

    /// <summary>
    /// Resolves the argument with pef(context), and returns the target itself when shf() holds.
    /// </summary>
    public static Cell2 EvaluateCellText(Cell2 reference, EvalContext context)
    {
        Cell2 target = reference.pef(context);
        if (target.shf())
        {
            return target;
        }

        // When pvj() holds, the target is cast to ReferenceOperand2 and its area is resolved with
        // brjf; a null range gives aell. Only the top-left cell, armg(0, 0), is examined, and its
        // formula text is returned when IsFormulaCurrent holds.
        if (target.pvj())
        {
            CellRange4 range = ((ReferenceOperand2)target).bmhx().brjf(context);
            if (range != null)
            {
                CellEditor editor = range.armg(0, 0);
                if (editor != null && editor.IsFormulaCurrent())
                {
                    return new SortKey(editor.GetFormulaText());
                }
            }
            else
            {
                return ErrorValue.aell;
            }
        }

        // Every other case, including a cell with no current formula, gives NotAvailable.
        return ErrorValue.NotAvailable;
    }

    /// <summary>
    /// Follows the reference chain, and gives ayqy when shf() holds. Otherwise the target is cast
    /// to ReferenceOperand2 and its top-left cell decides: HasFormula gives ayqx and anything else
    /// gives ayqy.
    /// </summary>
    public static Cell2 EvaluateIsFormula(Cell2 reference, EvalContext context)
    {
        Cell2 target = ValueFactory2.FollowReferenceChain(reference, context);
        if (target.shf())
        {
            return BoolValue.ayqy;
        }

        CellEditor editor = ((ReferenceOperand2)target).bmhx().brjf(context).armg(0, 0);
        if (editor != null && editor.HasFormula())
        {
            return BoolValue.ayqx;
        }

        return BoolValue.ayqy;
    }

    /// <summary>
    /// Picks a boxed value and a TypeCode from the dereferenced argument, normalises the optional
    /// format pattern, and formats through context.akqh.yvj.
    /// </summary>
    public static Cell2 EvaluateTextFormat(Cell2 value, Cell2 format, EvalContext context)
    {
        object obj = null;
        // Double is the default TypeCode, and both Double values and text that resolves to a
        // number keep it.
        TypeCode typeCode = TypeCode.Double;
        value = value.pvj(context);
        switch (value.ped())
        {
            case ValueKind4.Error:
                return value;
            case ValueKind4.Boolean:
                obj = value.pee();
                typeCode = TypeCode.Boolean;
                break;
            case ValueKind4.Double:
                obj = value.pee();
                break;
            case ValueKind4.String:
            {
                // Text that ResolveNamedValue reads as a number is formatted as that number; any
                // other text keeps its string with TypeCode.String.
                NumberValue number = ValueFactory2.ResolveNamedValue(((SortKey)value).Text(), context);
                if (number != null)
                {
                    obj = number.axdv();
                    break;
                }

                obj = value.pee();
                typeCode = TypeCode.String;
                break;
            }
            default:
                obj = value.pee();
                if (obj != null)
                {
                    // Other kinds take the TypeCode of their runtime object; a null object keeps
                    // Double and is replaced by 0.0 before formatting.
                    typeCode = Type.GetTypeCode(obj.GetType());
                }
                break;
        }

        string text = string.Empty;
        // A null format leaves the pattern empty. An error format is returned, a boolean format
        // gives aell, and a non-null result of peg is normalised by
        // FormatHelper.NormalizeNumberPattern.
        if (format != null)
        {
            format = format.pvj(context);
            if (format.shf())
            {
                return format;
            }

            if (format.ped() == ValueKind4.Boolean)
            {
                return ErrorValue.aell;
            }

            format = format.peg(context);
            if (format != null)
            {
                text = FormatHelper.NormalizeNumberPattern(((SortKey)format).Text(), context.akqh.ytm, true);
            }
        }

        if (obj == null)
        {
            obj = 0.0;
        }

        try
        {
            MarkedText formatted = context.akqh.yvj(text, typeCode, obj);
            // A result for which IsDirty holds and any exception thrown while formatting are both
            // reported as aell.
            if (formatted.IsDirty())
            {
                return ErrorValue.aell;
            }

            return new SortKey(formatted.GetText());
        }
        catch
        {
            return ErrorValue.aell;
        }
    }

    /// <summary>
    /// Text and errors pass through after dereferencing, and every other kind becomes the empty
    /// SortKey.
    /// </summary>
    public static Cell2 EvaluateTextOnly(Cell2 value, EvalContext context)
    {
        value = value.pvj(context);
        ValueKind4 kind = value.ped();
        if (kind == ValueKind4.String || kind == ValueKind4.Error)
        {
            return value;
        }

        return SortKey.Empty;
    }

    /// <summary>
    /// Numbers and errors pass through. A boolean becomes axds when ayra() is false and axdt when
    /// it is true. Any other kind, text included, becomes 0.
    /// </summary>
    public static Cell2 EvaluateNumberCoercion(Cell2 value, EvalContext context)
    {
        value = value.pvj(context);
        switch (value.ped())
        {
            case ValueKind4.Double:
            case ValueKind4.Error:
                return value;
            case ValueKind4.Boolean:
            {
                if (!((BoolValue)value).ayra())
                {
                    return NumberValue.axds;
                }

                return NumberValue.axdt;
            }
            default:
                return new NumberValue(0.0);
        }
    }

    /// <summary>
    /// Text is accepted only when ResolveNamedValue reads it as a number; Null becomes axds, and
    /// other non-numeric kinds give aell.
    /// </summary>
    public static Cell2 EvaluateValueConversion(Cell2 value, EvalContext context)
    {
        value = value.pvj(context);
        switch (value.ped())
        {
            case ValueKind4.Double:
            case ValueKind4.Error:
                return value;
            case ValueKind4.String:
            {
                NumberValue number = ValueFactory2.ResolveNamedValue(((SortKey)value).Text(), context);
                if (number == null)
                {
                    return ErrorValue.aell;
                }

                return number;
            }
            case ValueKind4.Null:
                return NumberValue.axds;
            default:
                return ErrorValue.aell;
        }
    }

    /// <summary>
    /// The Any test is made on the raw argument, before pvj dereferences it, and gives 64. After
    /// dereferencing, numbers and Null give axdt, text 2, booleans 4, errors 16 and every other
    /// kind axds.
    /// </summary>
    public static Cell2 EvaluateValueType(Cell2 value, EvalContext context)
    {
        if (value.ped() == ValueKind4.Any)
        {
            return new NumberValue(64.0);
        }

        value = value.pvj(context);
        switch (value.ped())
        {
            case ValueKind4.Double:
            case ValueKind4.Null:
                return NumberValue.axdt;
            case ValueKind4.String:
                return new NumberValue(2.0);
            case ValueKind4.Boolean:
                return new NumberValue(4.0);
            case ValueKind4.Error:
                return new NumberValue(16.0);
            default:
                return NumberValue.axds;
        }
    }

    /// <summary>
    /// An error yields its Category(); any other value yields NotAvailable.
    /// </summary>
    public static Cell2 EvaluateErrorValue(Cell2 value, EvalContext context)
    {
        value = value.pvj(context);
        if (value.shf())
        {
            return ((ErrorValue)value).Category();
        }

        return ErrorValue.NotAvailable;
    }

    /// <summary>
    /// Arrays report their row or column count, scalars give axdt and errors pass through.
    /// References count their area's bounds inclusively: brjj 2 and brjo 5 give 5 − 2 + 1 = 4 rows.
    /// </summary>
    public static Cell2 EvaluateRowsOrColumns(bool rows, Cell2 value, EvalContext context)
    {
        AreaToken area;
        switch (value.ped())
        {
            case ValueKind4.Array:
                return new NumberValue(rows ? ((ArrayType)value).GetRowCount() : ((ArrayType)value).GetColumnCount());
            case ValueKind4.Double:
            case ValueKind4.String:
            case ValueKind4.Boolean:
                return NumberValue.axdt;
            case ValueKind4.Error:
                return value;
            default:
            {
                if (value.ped() != ValueKind4.Reference)
                {
                    break;
                }

                area = ((ReferenceOperand2)value).bmhx();
                return new NumberValue((rows ? (area.brjo() - area.brjj()) : (area.brjp() - area.brjk())) + 1.0);
            }
        }

        // Other kinds go through ResolveCycleReference. An unchanged result ends with axdt, and a
        // different one is measured by a recursive call, so the recursion stops once resolution
        // returns its own input.
        Cell2 resolved = ValueFactory2.ResolveCycleReference(value, context);
        if (resolved == value)
        {
            return NumberValue.axdt;
        }

        return EvaluateRowsOrColumns(rows, resolved, context);
    }

    /// <summary>
    /// ISREF is decided after pef(context), without the pvj dereference that all other tests apply
    /// first. Each case returns ayqx when its condition is met and ayqy otherwise, and an unknown
    /// id gives ayqy.
    /// </summary>
    public static BoolValue EvaluateInfoTest(FunctionId function, Cell2 value, EvalContext context)
    {
        if (function == FunctionId.ISREF)
        {
            value = value.pef(context);
            if (!value.pvj())
            {
                return BoolValue.ayqy;
            }

            return BoolValue.ayqx;
        }

        value = value.pvj(context);
        switch (function)
        {
            case FunctionId.ISNA:
            {
                // NotAvailable is matched by reference identity, so only that shared ErrorValue
                // instance counts.
                if (value != ErrorValue.NotAvailable)
                {
                    return BoolValue.ayqy;
                }

                return BoolValue.ayqx;
            }
            case FunctionId.ISERROR:
            {
                if (!value.shf())
                {
                    return BoolValue.ayqy;
                }

                return BoolValue.ayqx;
            }
            case FunctionId.ISBLANK:
            {
                if (!value.pef())
                {
                    return BoolValue.ayqy;
                }

                return BoolValue.ayqx;
            }
            case FunctionId.ISNUMBER:
            {
                if (!value.shd())
                {
                    return BoolValue.ayqy;
                }

                return BoolValue.ayqx;
            }
            case FunctionId.ISTEXT:
            {
                if (!value.shg())
                {
                    return BoolValue.ayqy;
                }

                return BoolValue.ayqx;
            }
            case FunctionId.ISNONTEXT:
            {
                if (value.ped() == ValueKind4.String)
                {
                    return BoolValue.ayqy;
                }

                return BoolValue.ayqx;
            }
            case FunctionId.ISLOGICAL:
            {
                if (value.ped() != ValueKind4.Boolean)
                {
                    return BoolValue.ayqy;
                }

                return BoolValue.ayqx;
            }
            case FunctionId.ISERR:
            {
                // Every error except the NotAvailable instance gives ayqx.
                if (!value.shf() || value == ErrorValue.NotAvailable)
                {
                    return BoolValue.ayqy;
                }

                return BoolValue.ayqx;
            }
            default:
            {
                return BoolValue.ayqy;
            }
        }
    }

    /// <summary>
    /// Walks an operator tree after pef(context). Each Reference counts as axdt, an error is
    /// returned at once, and any other leaf counts as axds. Operator nodes for which zpo() holds
    /// are re-evaluated as a ParseNode; otherwise two recursive results obtained through
    /// operation.ajsg() are added, and an error in either is returned.
    /// </summary>
    public static Cell2 EvaluateSumOfReferences(Cell2 value, EvalContext context)
    {
        value = value.pef(context);
        switch (value.ped())
        {
            case ValueKind4.Error:
                return value;
            case ValueKind4.Reference:
                return NumberValue.axdt;
            case ValueKind4.Operator:
            {
                Container2 container = (Container2)value;
                if (container.zpo())
                {
                    return EvaluateSumOfReferences((ParseNode)container, context);
                }

                ResultFactory operation = (ResultFactory)value;
                Cell2 partial = EvaluateSumOfReferences(operation.ajsg(), context);
                if (partial.shf())
                {
                    return partial;
                }

                double sum = ((NumberValue)partial).axdv();
                partial = EvaluateSumOfReferences(operation.ajsg(), context);
                if (partial.shf())
                {
                    return partial;
                }

                return new NumberValue(sum + ((NumberValue)partial).axdv());
            }
            default:
                return NumberValue.axds;
        }
    }

    /// <summary>
    /// Both arguments must be whole numbers from 0 to 281474976710655 (2^48 − 1). Converting to
    /// long and comparing back catches fractions: 3.5 becomes 3, which no longer equals the input.
    /// </summary>
    public static Cell2 EvaluateBitwiseFunction(FunctionId function, Cell2[] args, EvalContext context)
    {
        long first;
        long second;
        double number;

        double[] values = new double[2];
        ErrorValue error = ValueFactory2.FillDoubleArgs(args, context, 0, values, ArgFlags.All);
        if (error != null)
        {
            return error;
        }

        number = values[0];
        first = (long)number;
        if (first < 0 || first > 281474976710655L || (double)first != number)
        {
            return ErrorValue.NumberInvalid;
        }

        number = values[1];
        second = (long)number;
        if (second < 0 || second > 281474976710655L || (double)second != number)
        {
            return ErrorValue.NumberInvalid;
        }

        switch (function)
        {
            // BITAND(12, 10) is 8, BITOR gives 14 and BITXOR gives 6; any other id gives
            // NameUnknown.
            case FunctionId.BITAND:
                return ValueFactory2.CreateLongValue(first & second);
            case FunctionId.BITOR:
                return ValueFactory2.CreateLongValue(first | second);
            case FunctionId.BITXOR:
                return ValueFactory2.CreateLongValue(first ^ second);
            default:
            {
                return ErrorValue.NameUnknown;
            }
        }
    }

    /// <summary>
    /// The number follows the same whole-number rule of 0 to 281474976710655, and the shift is
    /// truncated to int and limited to magnitude 53.
    /// </summary>
    public static Cell2 EvaluateBitShift(Cell2[] args, EvalContext context, bool shiftLeft)
    {
        long number;
        double value;

        double[] values = new double[2];
        ErrorValue error = ValueFactory2.FillDoubleArgs(args, context, 0, values, ArgFlags.All);
        if (error != null)
        {
            return error;
        }

        value = values[0];
        number = (long)value;
        if (number < 0 || number > 281474976710655L || (double)number != value)
        {
            return ErrorValue.NumberInvalid;
        }

        value = values[1];
        int shift = (int)value;
        if (Math.Abs(shift) > 53)
        {
            return ErrorValue.NumberInvalid;
        }

        // A negative shift reverses the direction: a left shift of 4 by -1 becomes a right shift
        // by 1 and gives 2, while a left shift of 4 by 2 gives 16.
        if (shift < 0)
        {
            shiftLeft = !shiftLeft;
            shift = -shift;
        }

        if (shiftLeft)
        {
            return ValueFactory2.CreateLongValue(number << shift);
        }

        return ValueFactory2.CreateLongValue(number >> shift);
    }

    /// <summary>
    /// Finds the formula stored at the top-left of a referenced area. When the formula qualifies,
    /// the method returns a new reference built from its bnmh() range; in several other cases it
    /// returns the original target unchanged.
    /// </summary>
    public static Cell2 EvaluateNamedFormula(Cell2 reference, EvalContext context)
    {
        Cell2 target = ValueFactory2.FollowReferenceChain(reference, context);
        if (target.shf())
        {
            return target;
        }

        AreaToken area = ((ReferenceOperand2)target).bmhx();
        // The area must satisfy brjw(); otherwise the result is InvalidReference.
        if (!area.brjw())
        {
            return ErrorValue.InvalidReference;
        }

        CellRef cellRef = area.brjc(context);
        FormulaCell2 formula;
        Worksheet2 sheet;
        // When brjc gives no CellRef, the current sheet context.akpt is used. Otherwise the sheet
        // is taken from context.akqh.ytk, once the yvu check passes.
        if (cellRef == null)
        {
            sheet = context.akpt;
        }
        else
        {
            if (!context.akqh.yvu((int)cellRef.bpbc))
            {
                return ErrorValue.InvalidReference;
            }

            sheet = context.akqh.ytk[(int)cellRef.bpbd].opj();
        }

        // The cell is looked up by the area's first row (brjj) and first column (brjk); a missing
        // value, or one that is not Formula-kind, gives InvalidReference.
        CellValue2 cellValue = sheet.aify().bigc.tyd(area.brjj(), new CellValue2(area.brjk()), 4);
        if (cellValue == null || cellValue.akts != ValueKind11.Formula)
        {
            return ErrorValue.InvalidReference;
        }

        formula = (FormulaCell2)cellValue.aktt;
        // When auqt() is false, the target is returned as it came in; when auqq() is false, the
        // result is InvalidReference.
        if (!formula.auqt())
        {
            return target;
        }

        if (!formula.auqq())
        {
            return ErrorValue.InvalidReference;
        }

        // When context.akqh.yur is set, it receives FormulaCell2.auqp of the workbook and
        // formula.auqi, together with the context, before the range is read.
        if (context.akqh.yur != null)
        {
            context.akqh.yur.aykn(FormulaCell2.auqp(sheet.workbook.orp(), formula.auqi), context);
        }

        CellRange6 range = ((FormulaCell4)formula).bnmh();
        // If bhmb() holds on the range, the original target is returned. Otherwise the bounds
        // bhlw, bhly, bhlx and bhlz build a new area, which keeps the sheet part of cellRef when
        // there was one.
        if (range.bhmb())
        {
            return target;
        }

        return new ReferenceOperand2(CellFlags.Reference, (cellRef == null) ? AreaToken.brjc(range.bhlw, range.bhly, range.bhlx, range.bhlz) : AreaToken.brjc(cellRef, range.bhlw, range.bhly, range.bhlx, range.bhlz));
    }

    /// <summary>
    /// The first two operands give the row and column counts; each must convert to a NumberValue
    /// whose axdw() is at least 1. The inner function from bqnf must have exactly three operands:
    /// two DataBlocks from bqna, and a third passed on unchanged as the formula.
    /// </summary>
    public static Cell2 EvaluateRangeOperation(FormulaFunctionContext operation, EvalContext context)
    {
        NumberValue number = operation.bqne()[0].ped(context, ArgFlags.All);
        if (number == null)
        {
            return ErrorValue.aell;
        }

        int rows = number.axdw();
        if (rows < 1)
        {
            return ErrorValue.aell;
        }

        number = operation.bqne()[1].ped(context, ArgFlags.All);
        if (number == null)
        {
            return ErrorValue.aell;
        }

        int columns = number.axdw();
        if (columns < 1)
        {
            return ErrorValue.aell;
        }

        FormulaFunctionContext function = operation.bqnf(context);
        if (function == null || function.bqnd() != 3)
        {
            return ErrorValue.aell;
        }

        DataBlock first = FormulaFunctionContext.bqna(function.bqne()[0]);
        if (first == null)
        {
            return ErrorValue.aell;
        }

        DataBlock second = FormulaFunctionContext.bqna(function.bqne()[1]);
        if (second == null)
        {
            return ErrorValue.aell;
        }

        // The shape chooses the result. A 1 by 1 shape evaluates one PairNode with bmdl(axdt,
        // axdt). A single row or a single column becomes a SingleAxisRange inside a
        // GridMatrixView, vertical only for a single column. Anything larger becomes a GridRange.
        if (rows == 1)
        {
            if (columns == 1)
            {
                return new PairNode(context, function.bqne()[2], first, second).bmdl(NumberValue.axdt, NumberValue.axdt);
            }

            return new GridMatrixView(new SingleAxisRange(columns, false, first, second, function.bqne()[2], context));
        }

        if (columns == 1)
        {
            return new GridMatrixView(new SingleAxisRange(rows, true, first, second, function.bqne()[2], context));
        }

        return new GridMatrixView(new GridRange(rows, columns, first, second, function.bqne()[2], context));
    }

    /// <summary>
    /// One-dimensional cursor over count positions along a row or a column, driven by one PairNode
    /// and carrying a start and a step.
    /// </summary>
    private sealed class SingleAxisRange : RangeCursor
    {
        private readonly PairNode node;
        private readonly int start;
        private readonly int step;

        internal SingleAxisRange(int count, bool vertical, DataBlock first, DataBlock second, Cell2 formula, EvalContext context) : base(count, vertical)
        {
            node = new PairNode(context, formula, first, second);
            // A vertical range calls oza(axdt) on its new node and a horizontal one calls
            // oyz(axdt); ranges built this way start at 0 with step 1.
            if (vertical)
            {
                node.oza(NumberValue.axdt);
            }
            else
            {
                node.oyz(NumberValue.axdt);
            }

            start = 0;
            step = 1;
        }

        /// <summary>
        /// Takes the given node, start and step as they are, instead of building a PairNode from
        /// data blocks as the first constructor does.
        /// </summary>
        internal SingleAxisRange(int count, bool vertical, PairNode node, int start, int step) : base(count, vertical)
        {
            this.node = node;
            this.start = start;
            this.step = step;
        }
    }

    /// <summary>
    /// Two-dimensional cursor of rows by columns, driven by one PairNode built from the two data
    /// blocks and the formula.
    /// </summary>
    private sealed class GridRange : GridCursor2
    {
        private readonly PairNode node;

        internal GridRange(int rows, int columns, DataBlock first, DataBlock second, Cell2 formula, EvalContext context) : base(rows, columns)
        {
            node = new PairNode(context, formula, first, second);
        }

        /// <summary>
        /// Keeps the source's dimensions and gets its node by calling WithAnchor with the source
        /// node's own anchor, instead of assigning source.node directly.
        /// </summary>
        private GridRange(GridRange source) : base(source.Rows, source.Columns)
        {
            node = (PairNode)source.node.WithAnchor(source.node.anchor);
        }
    }
}
