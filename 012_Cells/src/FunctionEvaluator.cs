/*
 * Evaluates a wide set of spreadsheet functions that share one shape. Most entry points first
 * convert their Cell2 arguments into typed arrays through ValueFactory2's Fill* helpers and return
 * the first conversion error at once. They then switch on a FunctionId to check ranges and hand
 * off to math, text, finance or reference helpers. Results are Cell2 values: NumberValue for
 * numbers, SortKey for text, ErrorValue for failures, or cursors wrapped in GridMatrixView for
 * arrays, and null marks an id the entry point does not handle. The private nested cursor classes
 * build the sequence and random arrays, and the random ones all draw on
 * DateConverter3.SharedRandom.
 */
using System;
using System.Collections;
using System.Text;

/// <summary>
/// Holds static entry points plus private instance factory methods. EvaluateRandomArray and
/// EvaluateRandomBetween create a throwaway instance only to reach those factories, and the class
/// keeps no instance state.
/// </summary>
internal sealed class FunctionEvaluator
{
    /// <summary>
    /// The smallest positive normal double. The tests x &gt;= SmallestNormal || x &lt;=
    /// -SmallestNormal treat any value of at least that magnitude as nonzero, so both 0 and
    /// subnormal values count as zero.
    /// </summary>
    private const double SmallestNormal = 2.2250738585072014E-308;

    /// <summary>
    /// Entry point for functions whose leading arguments are all numbers. numbers has one slot per
    /// supplied argument, up to numberCount, so its Length tells which optional numeric arguments
    /// were given. Boolean and string arguments that come later are read separately from args by
    /// index.
    /// </summary>
    public static Cell2 EvaluateEngineeringFunction(FormulaFunctionContext functionContext, Cell2[] args, EvalContext context, int numberCount, ArgFlags flags)
    {
        // Example: three arguments with numberCount 5 give a three-slot array, so a test such as
        // numbers.Length > 3 is false and the fourth number counts as omitted.
        double[] numbers = new double[Math.Min(args.Length, numberCount)];
        // The first argument that fails conversion has its error returned before any
        // function-specific check runs.
        ErrorValue error = ValueFactory2.FillDoubleArgs(args, context, 0, numbers, flags);
        if (error != null)
        {
            return error;
        }
        // The function id comes from the function context rather than from a parameter, so this
        // one dispatcher serves every id in the switch below.
        FunctionId function = functionContext.GetFunction().GetId();
        switch (function)
        {
            case FunctionId.DOLLAR:
            case FunctionId.USDOLLAR:
            {
                // The default is two decimals. A negative count is passed on to FormatCurrency,
                // which rounds to the left of the point, and only counts above 127 are rejected.
                int decimals = 2;
                if (numbers.Length > 1)
                {
                    decimals = (int)numbers[1];
                    if (decimals > 127)
                    {
                        return ErrorValue.InvalidValue;
                    }
                }
                return new SortKey(FormatCurrency(numbers[0], decimals, context));
            }
            case FunctionId.FIXED:
            {
                int decimals = 2;
                if (numbers.Length > 1)
                {
                    decimals = (int)numbers[1];
                }
                // noCommas is read as a boolean from the third raw argument, because
                // FillDoubleArgs only filled the first numbers.Length slots as numbers.
                bool noCommas = false;
                if (args.Length > 2)
                {
                    bool[] switches = new bool[1];
                    // FillBoolArgs converts args starting at index 2 into the one-slot array, and
                    // its error takes priority over the later range checks.
                    error = ValueFactory2.FillBoolArgs(args, context, 2, switches);
                    if (error != null)
                    {
                        return error;
                    }
                    noCommas = switches[0];
                }
                if (decimals > 127)
                {
                    return ErrorValue.InvalidValue;
                }
                // Below -323, Math.Pow(10.0, decimals) in FormatFixed would be 0 in double
                // precision and the rounding step would divide by it, so a pooled string is
                // returned without formatting.
                if (decimals < -323)
                {
                    return new SortKey(StringPool.Lookup(-187721598));
                }
                return new SortKey(FormatFixed(numbers[0], decimals, noCommas, context));
            }
            case FunctionId.LOG:
            {
                // Both the value and the base must be positive. Base 1 is reported as division by
                // zero because its natural log is 0. Example: LOG(8, 2) returns Math.Log(8, 2) =
                // 3, and LOG(100) uses base 10 to give 2.
                if (numbers[0] <= 0d)
                {
                    return ErrorValue.NumberInvalid;
                }
                double logBase;
                if (numbers.Length > 1)
                {
                    logBase = numbers[1];
                    if (logBase <= 0d)
                    {
                        return ErrorValue.NumberInvalid;
                    }
                    if (logBase == 1d)
                    {
                        return ErrorValue.DivByZero;
                    }
                }
                else
                {
                    logBase = 10d;
                }
                return new NumberValue(Math.Log(numbers[0], logBase));
            }
            case FunctionId.TRUNC:
                // The digit count defaults to 0 and is truncated to an int before
                // MathUtil.Truncate sees it, so 1.9 digits behaves as 1.
                return new NumberValue(MathUtil.Truncate(numbers[0], numbers.Length > 1 ? (int)numbers[1] : 0));
            case FunctionId.ADDRESS:
            {
                // The row must be at least 1, but the column may be anything from 0 up. A column
                // below 1 becomes -1 after the shift from 1-based to 0-based, and the branches
                // below accept that only when a1Style is false.
                if (numbers[0] < 1d || numbers[1] < 0d)
                {
                    return ErrorValue.InvalidValue;
                }
                int row = (int)numbers[0] - 1;
                int column = (int)numbers[1] - 1;
                // Both indexes are zero-based at this point, so they are compared directly with
                // the workbook's largest row and column index.
                if (row > context.Workbook.GetMaxRow() || column > context.Workbook.GetMaxColumn())
                {
                    return ErrorValue.InvalidValue;
                }
                // The defaults are mode 1, which sets neither relative flag below, A1 style, and
                // no sheet prefix.
                int absoluteMode = 1;
                bool a1Style = true;
                string sheetName = null;
                if (args.Length > 2)
                {
                    // A mode outside 1 to 8 is an error unless the third argument is the Empty2
                    // sentinel, in which case mode 1 stays. Fractional modes are truncated, so 2.7
                    // selects 2.
                    if (numbers[2] < 1d || numbers[2] >= 9d)
                    {
                        if (!ReferenceEquals(args[2], ArgumentSentinels.Empty2))
                        {
                            return ErrorValue.InvalidValue;
                        }
                    }
                    else
                    {
                        absoluteMode = (int)numbers[2];
                    }
                    if (args.Length > 3)
                    {
                        // An omitted fourth or fifth argument, passed as the Empty2 sentinel,
                        // keeps its default and is not converted.
                        if (!ReferenceEquals(args[3], ArgumentSentinels.Empty2))
                        {
                            bool[] styles = new bool[1];
                            error = ValueFactory2.FillBoolArgs(args, context, 3, styles);
                            if (error != null)
                            {
                                return error;
                            }
                            a1Style = styles[0];
                        }
                        if (args.Length > 4 && !ReferenceEquals(args[4], ArgumentSentinels.Empty2))
                        {
                            string[] sheetNames = new string[1];
                            error = ValueFactory2.FillStringArgs(args, context, 4, sheetNames);
                            if (error != null)
                            {
                                return error;
                            }
                            sheetName = sheetNames[0];
                        }
                    }
                }
                bool rowRelative = false;
                bool columnRelative = false;
                // Modes 5 to 8 set the same flags as modes 1 to 4. Example: mode 3 sets only
                // rowRelative, mode 2 only columnRelative, and mode 1 or 5 leaves both false.
                switch (absoluteMode)
                {
                    case 2:
                    case 6:
                        columnRelative = true;
                        break;
                    case 3:
                    case 7:
                        rowRelative = true;
                        break;
                    case 4:
                    case 8:
                        rowRelative = true;
                        columnRelative = true;
                        break;
                }
                // A negative column yields a row-only reference. It is built only when a1Style is
                // false and columnRelative is set; any other combination is InvalidValue.
                if (column < 0)
                {
                    if (a1Style || !columnRelative)
                    {
                        return ErrorValue.InvalidValue;
                    }
                    if (row < 0)
                    {
                        if (!rowRelative)
                        {
                            return ErrorValue.InvalidValue;
                        }
                        return new SortKey(StringPool.Lookup(-187795094));
                    }
                    // Appends 'R' and the 1-based row. A relative row is wrapped as '[' + row +
                    // pooled text, and an absolute one is followed by 'C'. Example: absolute row
                    // index 4 gives R5C.
                    StringBuilder rowReference = new StringBuilder();
                    rowReference.Append('R');
                    if (rowRelative)
                    {
                        rowReference.Append('[');
                        rowReference.Append(row + 1);
                        rowReference.Append(StringPool.Lookup(-187795075));
                    }
                    else
                    {
                        rowReference.Append(row + 1);
                        rowReference.Append('C');
                    }
                    return new SortKey(rowReference.ToString());
                }
                // The counterpart for columns: a negative row yields a column-only reference,
                // allowed only when a1Style is false and rowRelative is set.
                if (row < 0)
                {
                    if (a1Style || !rowRelative)
                    {
                        return ErrorValue.InvalidValue;
                    }
                    if (columnRelative)
                    {
                        StringBuilder columnReference = new StringBuilder(StringPool.Lookup(-187795132));
                        columnReference.Append(column + 1);
                        columnReference.Append(']');
                        return new SortKey(columnReference.ToString());
                    }
                    return new SortKey(StringPool.Lookup(-187795094) + (column + 1).ToString());
                }
                // AreaToken.EncodeColumn packs the relative flags into the column value before the
                // cell token is built, so FromCell receives the encoded column rather than the
                // plain index.
                column = AreaToken.EncodeColumn(column, rowRelative, columnRelative);
                AreaToken cell = AreaToken.FromCell(row, column);
                // hasHeader = !a1Style switches the notation used by WriteTo. The current row and
                // column are set to -1 in place of the evaluating cell's position.
                FormatOptions2 options = context.CreateFormatOptions();
                options.hasHeader = !a1Style;
                options.CurrentRow = -1;
                options.CurrentColumn = -1;
                StringBuilder address = new StringBuilder();
                // A supplied sheet name is followed by '!'. TextRules.NeedsQuoting decides whether
                // the name is wrapped in single quotes, and inside quotes one pooled string is
                // replaced by another.
                if (sheetName != null)
                {
                    if (TextRules.NeedsQuoting(sheetName, (ConfigurationBase)options))
                    {
                        address.Append('\'');
                        address.Append(sheetName.Replace(StringPool.Lookup(-187750150), StringPool.Lookup(-187721590)));
                        address.Append('\'');
                    }
                    else
                    {
                        address.Append(sheetName);
                    }
                    address.Append('!');
                }
                cell.WriteTo(address, options);
                return new SortKey(address.ToString());
            }
            case FunctionId.PV:
            case FunctionId.FV:
            case FunctionId.NPER:
            case FunctionId.PMT:
            case FunctionId.RATE:
            {
                // Optional arguments shared by the five annuity functions. The fourth number is
                // futureValue (default 0). The fifth sets payAtStart for any nonzero value of
                // normal magnitude. Example: a type of 1 sets payAtStart, and a type of 0 leaves
                // it false.
                double futureValue = 0d;
                bool payAtStart = false;
                if (numbers.Length > 3)
                {
                    if (numbers.Length > 4)
                    {
                        double type = numbers[4];
                        if (type >= SmallestNormal || type <= -SmallestNormal)
                        {
                            payAtStart = true;
                        }
                    }
                    futureValue = numbers[3];
                }
                switch (function)
                {
                    case FunctionId.PV:
                        return new NumberValue(FinancialMath.PresentValue(numbers[0], numbers[1], numbers[2], futureValue, payAtStart));
                    case FunctionId.FV:
                        return new NumberValue(FinancialMath.FutureValue(numbers[0], numbers[1], numbers[2], futureValue, payAtStart));
                    case FunctionId.PMT:
                        // PMT rejects a second number of zero or subnormal magnitude before
                        // FinancialMath.Payment is called.
                        if (numbers[1] < SmallestNormal && numbers[1] > -SmallestNormal)
                        {
                            return ErrorValue.NumberInvalid;
                        }
                        return new NumberValue(FinancialMath.Payment(numbers[0], numbers[1], numbers[2], futureValue, payAtStart));
                    case FunctionId.NPER:
                        // NPER and RATE return the FinancialMath result directly as a Cell2, while
                        // PV, FV and PMT wrap a double in NumberValue.
                        return FinancialMath.NumberOfPeriods(numbers[0], numbers[1], numbers[2], futureValue, payAtStart);
                    case FunctionId.RATE:
                    {
                        // The sixth number is the starting guess. Both an omitted guess and an
                        // explicit 0 fall back to 0.1.
                        double guess = 0.1;
                        if (numbers.Length > 5)
                        {
                            guess = numbers[5];
                            if (guess == 0d)
                            {
                                guess = 0.1;
                            }
                        }
                        return FinancialMath.RateOfReturn(numbers[0], numbers[1], numbers[2], futureValue, payAtStart, guess);
                    }
                    default:
                        return null;
                }
            }
            case FunctionId.DDB:
            case FunctionId.VDB:
            case FunctionId.DB:
            {
                // The third number is checked for zero first; for all three ids, zero there gives
                // DivByZero.
                if (numbers[2] == 0d)
                {
                    return ErrorValue.DivByZero;
                }
                if (function == FunctionId.DB)
                {
                    // For DB, the fourth number may exceed the third by at most 1, and may exceed
                    // it at all only when a fifth number other than 12 is supplied. Example: with
                    // a third number of 5, a fourth of 6 passes when the fifth is 7 but fails when
                    // it is omitted or 12; a fourth of 6.5 always fails.
                    if (numbers[3] > numbers[2] + 1d || numbers[3] > numbers[2] && (numbers.Length < 5 || numbers[4] == 12d))
                    {
                        return ErrorValue.NumberInvalid;
                    }
                    // A first number of zero returns zero without calling the helper.
                    if (numbers[0] == 0d)
                    {
                        return NumberValue.Zero;
                    }
                    return new NumberValue(FinancialMath.DecliningBalanceDepreciation(numbers[0], numbers[1], numbers[2], numbers[3], numbers.Length > 4 ? numbers[4] : 12d));
                }
                if (function == FunctionId.DDB)
                {
                    // DDB requires the fourth number to be below the third plus 1. The fifth
                    // number defaults to 2.
                    if (numbers[3] >= numbers[2] + 1d)
                    {
                        return ErrorValue.NumberInvalid;
                    }
                    return new NumberValue(FinancialMath.AccumulatedDepreciation(numbers[0], numbers[1], numbers[2], numbers[3], numbers.Length > 4 ? numbers[4] : 2d));
                }
                // The remaining id is VDB. Its fifth number may not exceed the third by more than
                // 1, its sixth defaults to 2, and the seventh argument is read as a boolean from
                // args rather than from numbers.
                if (numbers[4] > numbers[2] + 1d)
                {
                    return ErrorValue.NumberInvalid;
                }
                double factor = 2d;
                bool noSwitch = false;
                if (numbers.Length > 5)
                {
                    factor = numbers[5];
                    if (numbers.Length > 6)
                    {
                        bool[] switches = new bool[1];
                        error = ValueFactory2.FillBoolArgs(args, context, 6, switches);
                        if (error != null)
                        {
                            return error;
                        }
                        noSwitch = switches[0];
                    }
                }
                return new NumberValue(FinancialMath.InterestInPeriodRange(numbers[0], numbers[1], numbers[2], numbers[3], numbers[4], factor, noSwitch));
            }
            case FunctionId.IPMT:
            case FunctionId.PPMT:
            {
                // Checks before the optional tail is read: the first number must not be negative,
                // the second must be at least 1, and the truncated third must be at least the
                // truncated second. Example: 3.2 against 3.9 compares as 3 against 3 and passes.
                if (numbers[0] < 0d || numbers[1] < 1d || (int)numbers[2] < (int)numbers[1])
                {
                    return ErrorValue.NumberInvalid;
                }
                // The same tail as the annuity group, shifted by one: the fifth number is
                // futureValue and a nonzero sixth sets payAtStart.
                double futureValue = 0d;
                bool payAtStart = false;
                if (numbers.Length > 4)
                {
                    if (numbers.Length > 5)
                    {
                        double type = numbers[5];
                        if (type >= SmallestNormal || type <= -SmallestNormal)
                        {
                            payAtStart = true;
                        }
                    }
                    futureValue = numbers[4];
                }
                if (function == FunctionId.PPMT)
                {
                    // Both results go through ValueFactory2.CreateNumberOrError instead of a bare
                    // NumberValue.
                    return ValueFactory2.CreateNumberOrError(FinancialMath.PaymentForPeriod(numbers[0], numbers[1], numbers[2], numbers[3], futureValue, payAtStart));
                }
                return ValueFactory2.CreateNumberOrError(FinancialMath.PrincipalForPeriod(numbers[0], numbers[1], numbers[2], numbers[3], futureValue, payAtStart));
            }
            case FunctionId.DEC2BIN:
            {
                // Accepts values in the open range (-513, 512), so -512.5 passes and truncates to
                // -512. Convert.ToString on a negative int gives 32 two's-complement bits, and
                // only the last 10 are kept. Example: -1 becomes 1111111111, and 5 becomes 101.
                if (numbers[0] >= 512.0 || numbers[0] <= -513.0)
                {
                    return ErrorValue.NumberInvalid;
                }
                if (numbers.Length < 2)
                {
                    string digits = Convert.ToString((int)numbers[0], 2);
                    if (digits.Length > 10)
                    {
                        digits = digits.Substring(digits.Length - 10, 10);
                    }
                    return new SortKey(digits.ToUpper());
                }
                // With a places argument, only 1 to 10 places are allowed after truncation, and
                // PadDigits then pads the digits or rejects them.
                if (numbers[1] < 1.0 || numbers[1] >= 11.0)
                {
                    return ErrorValue.NumberInvalid;
                }
                return PadDigits(Convert.ToString((int)numbers[0], 2), (int)numbers[1]);
            }
            case FunctionId.DEC2OCT:
            {
                // 5.36870912E8 is 2^29, the limit of 10 octal digits (30 bits). Convert.ToString
                // gives 11 octal digits for a negative 32-bit int, and the last 10 are kept.
                if (numbers[0] >= 5.36870912E8 || numbers[0] <= -5.36870913E8)
                {
                    return ErrorValue.NumberInvalid;
                }
                if (numbers.Length < 2)
                {
                    string digits = Convert.ToString((int)numbers[0], 8);
                    if (digits.Length > 10)
                    {
                        digits = digits.Substring(digits.Length - 10, 10);
                    }
                    return new SortKey(digits.ToUpper());
                }
                if (numbers[1] < 1.0 || numbers[1] >= 11.0)
                {
                    return ErrorValue.NumberInvalid;
                }
                return PadDigits(Convert.ToString((int)numbers[0], 8), (int)numbers[1]);
            }
            case FunctionId.DEC2HEX:
            {
                // 5.49755813888E11 is 2^39, the limit of 10 hex digits (40 bits). The value is
                // cast to long because it can exceed the int range.
                if (numbers[0] >= 5.49755813888E11 || numbers[0] <= -5.49755813889E11)
                {
                    return ErrorValue.NumberInvalid;
                }
                if (numbers.Length < 2)
                {
                    string digits = Convert.ToString((long)numbers[0], 16);
                    if (digits.Length > 10)
                    {
                        digits = digits.Substring(digits.Length - 10, 10);
                    }
                    // Convert.ToString writes hex letters in lower case, so ToUpper gives
                    // upper-case digits. A negative long gives 16 hex digits, cut above to the
                    // last 10.
                    return new SortKey(digits.ToUpper());
                }
                if (numbers[1] < 1.0 || numbers[1] >= 11.0)
                {
                    return ErrorValue.NumberInvalid;
                }
                return PadDigits(Convert.ToString((long)numbers[0], 16), (int)numbers[1]);
            }
            case FunctionId.DELTA:
                // DELTA returns 1 when the first number exactly equals the second (default 0).
                // GESTEP returns 1 when the first is at least the second. Both return 0 otherwise.
                return new NumberValue(numbers[0] == ((numbers.Length > 1) ? numbers[1] : 0.0) ? 1.0 : 0.0);
            case FunctionId.GESTEP:
                return new NumberValue(numbers[0] >= ((numbers.Length > 1) ? numbers[1] : 0.0) ? 1.0 : 0.0);
            case FunctionId.ERF:
                // Negative limits are rejected. With two limits the result is erf(second) -
                // erf(first), so it can be negative.
                if (numbers[0] < 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }
                if (numbers.Length < 2)
                {
                    return new NumberValue(BitStringCodec.Erf(numbers[0]));
                }
                if (numbers[1] < 0.0)
                {
                    return ErrorValue.NumberInvalid;
                }
                return new NumberValue(BitStringCodec.Erf(numbers[1]) - BitStringCodec.Erf(numbers[0]));
            case FunctionId.COMPLEX:
                // The suffix is read as a string from args and must equal one of two pooled
                // strings. When it is not supplied, the first of those strings is used.
                if (args.Length > 2)
                {
                    string[] suffixes = new string[1];
                    error = ValueFactory2.FillStringArgs(args, context, 2, suffixes);
                    if (error != null)
                    {
                        return error;
                    }
                    if (suffixes[0] != StringPool.Lookup(-187799910) && suffixes[0] != StringPool.Lookup(-187795102))
                    {
                        return ErrorValue.InvalidValue;
                    }
                    return new SortKey(new ComplexNumber(numbers[0], numbers[1], suffixes[0]).ToString());
                }
                return new SortKey(new ComplexNumber(numbers[0], numbers[1], StringPool.Lookup(-187799910)).ToString());
            case FunctionId.CEILING_PRECISE:
            {
                double value = numbers[0];
                // When NumericText.IsNormalDouble reports true for the value, the result is 0
                // without any rounding. CEILING_MATH and FLOOR_MATH open with the same test.
                if (NumericText.IsNormalDouble(value))
                {
                    return NumberValue.Zero;
                }
                // With one argument the value goes through MathUtil.RoundToSignificant and then
                // Math.Ceiling. A significance of 0 gives 0.
                if (numbers.Length < 2)
                {
                    return new NumberValue(Math.Ceiling(MathUtil.RoundToSignificant(value)));
                }
                double significance = numbers[1];
                if (significance == 0.0)
                {
                    return NumberValue.Zero;
                }
                // The quotient by the significance is floored when the significance is negative
                // and ceiled otherwise, then multiplied back. Example: 4.3 with 2 gives
                // ceiling(2.15) * 2 = 6, and 4.3 with -2 gives floor(-2.15) * -2 = 6.
                value = MathUtil.RoundToSignificant(value) / significance;
                return new NumberValue(((significance < 0.0) ? Math.Floor(value) : Math.Ceiling(value)) * significance);
            }
            case FunctionId.CEILING_MATH:
            {
                double value = numbers[0];
                if (NumericText.IsNormalDouble(value))
                {
                    return NumberValue.Zero;
                }
                if (numbers.Length < 2)
                {
                    return new NumberValue(Math.Ceiling(MathUtil.RoundToSignificant(value)));
                }
                double significance = numbers[1];
                if (significance == 0.0)
                {
                    return NumberValue.Zero;
                }
                value = MathUtil.RoundToSignificant(value) / significance;
                // Without a nonzero third number, the direction follows the significance's sign,
                // as in CEILING_PRECISE. With one, it follows the quotient's sign, so negatives
                // move away from zero. Example: -2.5 with significance 1 gives -2 by default and
                // -3 when the third number is nonzero.
                if (numbers.Length < 3 || numbers[2] == 0.0)
                {
                    return new NumberValue(((significance < 0.0) ? Math.Floor(value) : Math.Ceiling(value)) * significance);
                }
                return new NumberValue(((value < 0.0) ? Math.Floor(value) : Math.Ceiling(value)) * significance);
            }
            case FunctionId.FLOOR_MATH:
            {
                double value = numbers[0];
                if (NumericText.IsNormalDouble(value))
                {
                    return NumberValue.Zero;
                }
                if (numbers.Length < 2)
                {
                    return new NumberValue(Math.Floor(MathUtil.RoundToSignificant(value)));
                }
                double significance = numbers[1];
                if (significance == 0.0)
                {
                    return NumberValue.Zero;
                }
                value = MathUtil.RoundToSignificant(value) / significance;
                // FLOOR_MATH mirrors CEILING_MATH with floor and ceiling swapped. Example: -2.5
                // with significance 1 gives -3 by default and -2 when the third number is nonzero.
                if (numbers.Length < 3 || numbers[2] == 0.0)
                {
                    return new NumberValue(((significance < 0.0) ? Math.Ceiling(value) : Math.Floor(value)) * significance);
                }
                return new NumberValue(((value < 0.0) ? Math.Ceiling(value) : Math.Floor(value)) * significance);
            }
            case FunctionId.BETADIST:
            case FunctionId.BETAINV:
            case FunctionId.BETA_INV:
            {
                // The fourth and fifth numbers are optional bounds, defaulting to 0 and 1.
                // BETADIST calls BoundedBeta with true as its last argument, and both inverse ids
                // call BoundedBetaQuantile.
                double lowerBound = 0.0;
                double upperBound = 1.0;
                if (numbers.Length > 3)
                {
                    lowerBound = numbers[3];
                    if (numbers.Length > 4)
                    {
                        upperBound = numbers[4];
                    }
                }
                if (function == FunctionId.BETADIST)
                {
                    return StatisticalDistributions.BoundedBeta(numbers[0], numbers[1], numbers[2], lowerBound, upperBound, true);
                }
                return StatisticalDistributions.BoundedBetaQuantile(numbers[0], numbers[1], numbers[2], lowerBound, upperBound);
            }
            default:
                return null;
        }
    }

    /// <summary>
    /// Turns reference text into a reference value. The text is parsed with the context's parser,
    /// reduced by ParseSimple, followed through any reference chain and normalized. The optional
    /// second argument chooses A1 style (default true) or the other notation through
    /// parser.hasHeader. A parse that returns null gives InvalidReference.
    /// </summary>
    public static Cell2 ParseCellReferenceText(Cell2[] args, EvalContext context, CellFlags flags)
    {
        string[] texts = new string[1];
        ErrorValue error = ValueFactory2.FillStringArgs(args, context, 0, texts);
        if (error != null)
        {
            return error;
        }
        bool a1Style = true;
        if (args.Length > 1)
        {
            bool[] styles = new bool[1];
            error = ValueFactory2.FillBoolArgs(args, context, 1, styles);
            if (error != null)
            {
                return error;
            }
            a1Style = styles[0];
        }
        char[] characters = texts[0].ToCharArray();
        // Text shorter than two characters is rejected before parsing.
        if (characters.Length < 2)
        {
            return ErrorValue.InvalidReference;
        }
        FormulaParser parser = context.CreateParser();
        parser.hasHeader = !a1Style;
        // The caller's CellFlags reach the parser through ResultFlags before ParseTokens runs.
        parser.ResultFlags = flags;
        Expression2 expression = parser.ParseTokens(characters, 0, characters.Length);
        if (expression == null)
        {
            return ErrorValue.InvalidReference;
        }
        Cell2 result = expression.ParseSimple(characters, parser);
        if (result == null)
        {
            return ErrorValue.InvalidReference;
        }
        result = ValueFactory2.FollowReferenceChain(result, context);
        // Any fault after the reference chain is followed is replaced by InvalidReference rather
        // than passed through.
        if (result.IsFault())
        {
            return ErrorValue.InvalidReference;
        }
        // The cast relies on every non-fault result of FollowReferenceChain here being a
        // ReferenceOperand2.
        ReferenceOperand2 reference = (ReferenceOperand2)result;
        // A1 normalization is skipped only when all three hold: the area has a sheet reference,
        // the context kind is DataValidation, and the first sheet is 65534.
        if (reference.GetArea().GetSheetRef() == null || context.ContextKind != Context2.DataValidation || reference.GetArea().GetSheetRef().FirstSheet != 65534)
        {
            AreaToken area = reference.GetArea();
            if (a1Style && area.NeedsNormalizing())
            {
                result = new ReferenceOperand2(reference.ValueType(), area.WithArea(area.GetFirstRow(), area.GetFirstColumn(), area.GetLastRow(), area.GetLastColumn()).Normalize());
            }
        }
        // The parsed reference's area is normalized again, and result is replaced only when
        // Normalize returns a different object. An area that is already normal leaves result as it
        // stands.
        AreaToken normalized = reference.GetArea().Normalize();
        if (!ReferenceEquals(normalized, reference.GetArea()))
        {
            result = new ReferenceOperand2(reference.ValueType(), normalized);
        }
        return result;
    }

    /// <summary>
    /// Returns the second argument as text when at least two are supplied, otherwise the first. A
    /// conversion error from either is returned instead.
    /// </summary>
    public static Cell2 SelectTextArgument(Cell2[] args, EvalContext context)
    {
        string[] texts = new string[Math.Min(args.Length, 2)];
        ErrorValue error = ValueFactory2.FillStringArgs(args, context, 0, texts);
        if (error != null)
        {
            return error;
        }
        if (texts.Length > 1)
        {
            return new SortKey(texts[1]);
        }
        return new SortKey(texts[0]);
    }

    /// <summary>
    /// Entry point for functions whose first textCount arguments are strings and whose remaining
    /// arguments, up to numberCount, are numbers. numbers stays null when no numeric argument was
    /// supplied, and the cases use that null to mean their optional count, start or places argument
    /// was omitted.
    /// </summary>
    public static Cell2 EvaluateTextFunction(FunctionId function, Cell2[] args, EvalContext context, int textCount, int numberCount, ArgFlags flags)
    {
        string[] texts = new string[textCount];
        ErrorValue error = ValueFactory2.FillStringArgs(args, context, 0, texts);
        if (error != null)
        {
            return error;
        }
        double[] numbers = null;
        if (args.Length > textCount)
        {
            numbers = new double[Math.Min(args.Length - textCount, numberCount)];
            error = ValueFactory2.FillDoubleArgs(args, context, textCount, numbers, flags);
            if (error != null)
            {
                return error;
            }
        }
        switch (function)
        {
            case FunctionId.LEFT:
            case FunctionId.RIGHT:
            case FunctionId.LEFTB:
            case FunctionId.RIGHTB:
            {
                // The count defaults to 1. A negative count is InvalidValue and zero gives empty
                // text. The count is truncated, so 2.9 takes 2 characters.
                int count = 1;
                if (numbers != null)
                {
                    if (numbers[0] < 0d)
                    {
                        return ErrorValue.InvalidValue;
                    }
                    count = (int)numbers[0];
                    if (count == 0)
                    {
                        return new SortKey(string.Empty);
                    }
                }
                // The byte-counting ids behave differently from LEFT and RIGHT only when the
                // workbook UsesDoubleByteText. Otherwise they are remapped before the inner
                // switch.
                if (!context.Workbook.UsesDoubleByteText)
                {
                    if (function == FunctionId.LEFTB)
                    {
                        function = FunctionId.LEFT;
                    }
                    else if (function == FunctionId.RIGHTB)
                    {
                        function = FunctionId.RIGHT;
                    }
                }
                switch (function)
                {
                    case FunctionId.LEFTB:
                        return new SortKey(TextFinder.LeftBytes(texts[0], 1, count));
                    case FunctionId.RIGHTB:
                        return new SortKey(TextFinder.RightBytes(texts[0], count));
                    default:
                        // A count at or beyond the text length returns the whole text, which keeps
                        // Substring in range. Example: on 'abcdef', LEFT with 2 gives 'ab', RIGHT
                        // with 2 gives 'ef', and a count of 9 gives 'abcdef'.
                        if (count >= texts[0].Length)
                        {
                            return new SortKey(texts[0]);
                        }
                        if (function == FunctionId.LEFT)
                        {
                            return new SortKey(texts[0].Substring(0, count));
                        }
                        return new SortKey(texts[0].Substring(texts[0].Length - count));
                }
            }
            case FunctionId.BIN2OCT:
            {
                // Each base conversion first checks and normalizes the input through
                // BitStringCodec. A null result means the text is not valid in that base.
                string digits = BitStringCodec.NormalizeBinary(texts[0]);
                if (digits == null)
                {
                    return ErrorValue.NumberInvalid;
                }
                return ConvertDigits(digits, 2, 8, numbers);
            }
            case FunctionId.BIN2HEX:
            {
                string digits = BitStringCodec.NormalizeBinary(texts[0]);
                if (digits == null)
                {
                    return ErrorValue.NumberInvalid;
                }
                return ConvertDigits(digits, 2, 16, numbers);
            }
            case FunctionId.OCT2BIN:
            {
                string digits = BitStringCodec.NormalizeOctal(texts[0]);
                if (digits == null)
                {
                    return ErrorValue.NumberInvalid;
                }
                // OCT2BIN adds a length rule on the normalized digits: up to 3 digits pass,
                // exactly 10 must start with a pooled prefix, and other lengths fail. The
                // conversion itself receives the raw texts[0].
                if (digits.Length > 3)
                {
                    if (digits.Length == 10)
                    {
                        if (!digits.StartsWith(StringPool.Lookup(-187795122)))
                        {
                            return ErrorValue.NumberInvalid;
                        }
                    }
                    else
                    {
                        return ErrorValue.NumberInvalid;
                    }
                }
                return ConvertDigits(texts[0], 8, 2, numbers);
            }
            case FunctionId.OCT2HEX:
            {
                string digits = BitStringCodec.NormalizeOctal(texts[0]);
                if (digits == null)
                {
                    return ErrorValue.NumberInvalid;
                }
                return ConvertDigits(digits, 8, 16, numbers);
            }
            // This id converts hex text to binary (ConvertDigits from 16 to 2). One or two digits
            // always pass. Three need a first digit no greater than '1'. Ten must start with a
            // pooled prefix and have 'F' or 'E' at index 7. Other lengths fail.
            case FunctionId.SPECIAL_BASE_ADDINFIRST:
            {
                string digits = BitStringCodec.NormalizeHex(texts[0]);
                if (digits == null)
                {
                    return ErrorValue.NumberInvalid;
                }
                int length = digits.Length;
                if (length != 1 && length != 2)
                {
                    switch (length)
                    {
                        case 3:
                            if (digits[0] > '1')
                            {
                                return ErrorValue.NumberInvalid;
                            }
                            break;
                        case 10:
                            if (!digits.StartsWith(StringPool.Lookup(-187795108)) || digits[7] != 'F' && digits[7] != 'E')
                            {
                                return ErrorValue.NumberInvalid;
                            }
                            break;
                        default:
                            return ErrorValue.NumberInvalid;
                    }
                }
                return ConvertDigits(texts[0], 16, 2, numbers);
            }
            case FunctionId.HEX2OCT:
            {
                string digits = BitStringCodec.NormalizeHex(texts[0]);
                if (digits == null)
                {
                    return ErrorValue.NumberInvalid;
                }
                // HEX2OCT rejects 9 digits. It needs a first digit no greater than '1' for 8
                // digits, and a pooled prefix with 'F' or 'E' at index 2 for 10. Any other length
                // goes on to the conversion.
                switch (digits.Length)
                {
                    case 8:
                        if (digits[0] > '1')
                        {
                            return ErrorValue.NumberInvalid;
                        }
                        break;
                    case 9:
                        return ErrorValue.NumberInvalid;
                    case 10:
                        if (!digits.StartsWith(StringPool.Lookup(-187701083)) || digits[2] != 'F' && digits[2] != 'E')
                        {
                            return ErrorValue.NumberInvalid;
                        }
                        break;
                }
                return ConvertDigits(texts[0], 16, 8, numbers);
            }
            case FunctionId.SEARCH:
            case FunctionId.SEARCHB:
            {
                // SEARCH rejects empty text to search within. The start position is 1-based,
                // defaults to 1, is truncated, and must be at least 1.
                if (string.Empty.Equals(texts[1]))
                {
                    return ErrorValue.InvalidValue;
                }
                int start = 1;
                if (numbers != null)
                {
                    if (numbers[0] < 1d)
                    {
                        return ErrorValue.InvalidValue;
                    }
                    start = (int)numbers[0];
                }
                // The byte variant, used only when double-byte text is on, upper-cases both
                // strings itself and passes the 1-based start. The ordinary path passes a 0-based
                // start to TextFinder.Search.
                if (context.Workbook.UsesDoubleByteText && function == FunctionId.SEARCHB)
                {
                    return TextFinder.FindBytes(texts[0].ToUpper(), texts[1].ToUpper(), start);
                }
                return TextFinder.Search(texts[0], texts[1], start - 1);
            }
            case FunctionId.FIND:
            case FunctionId.FINDB:
            {
                int start = 1;
                if (numbers != null)
                {
                    if (numbers[0] < 1d)
                    {
                        return ErrorValue.InvalidValue;
                    }
                    start = (int)numbers[0];
                }
                if (context.Workbook.UsesDoubleByteText && function == FunctionId.FINDB)
                {
                    return TextFinder.FindBytes(texts[0], texts[1], start);
                }
                // Empty find text matches at the start position itself, as long as the start is at
                // most one past the end. Example: in 'abc', a start of 4 returns 4 and a start of
                // 5 is InvalidValue.
                if (texts[0] == string.Empty)
                {
                    if (start <= texts[1].Length + 1)
                    {
                        return new NumberValue(start);
                    }
                    return ErrorValue.InvalidValue;
                }
                // A start beyond the text length fails here, before IndexOf, which throws when its
                // start index exceeds the string length.
                if (texts[1].Length < start)
                {
                    return ErrorValue.InvalidValue;
                }
                int position = texts[1].IndexOf(texts[0], start - 1);
                if (position < 0)
                {
                    return ErrorValue.InvalidValue;
                }
                // IndexOf is 0-based, so 1 is added. Example: 'b' in 'abc' gives 2.
                return new NumberValue(position + 1d);
            }
            case FunctionId.SUBSTITUTE:
            {
                // Without an occurrence number, every match is replaced. An empty old text returns
                // the input unchanged, because string.Replace throws on an empty old value.
                if (numbers == null)
                {
                    if (texts[1] == string.Empty)
                    {
                        return new SortKey(texts[0]);
                    }
                    return new SortKey(texts[0].Replace(texts[1], texts[2]));
                }
                int occurrence = (int)numbers[0];
                // An occurrence below 1 is InvalidValue. So is an occurrence of 1 when the fourth
                // argument resolves to a Boolean, so TRUE is not taken as the number 1.
                if (occurrence < 1 || occurrence == 1 && args[3].Resolve(context).DataType() == ValueKind4.Boolean)
                {
                    return ErrorValue.InvalidValue;
                }
                if (texts[1] == string.Empty)
                {
                    return new SortKey(texts[0]);
                }
                // Finds the nth match by restarting IndexOf one past the previous hit, so
                // overlapping matches count. Example: 'a-b-c' with '-', '+' and 2 finds matches at
                // 1 and 3 and returns 'a-b+c'; asking for the 3rd returns the text unchanged.
                int position = -1;
                string text = texts[0];
                string oldText = texts[1];
                for (int i = 0; i < occurrence; i++)
                {
                    position = text.IndexOf(oldText, position + 1);
                    if (position < 0)
                    {
                        return new SortKey(text);
                    }
                }
                return new SortKey(text.Substring(0, position) + texts[2] + text.Substring(position + oldText.Length));
            }
            case FunctionId.TEXTBEFORE:
            case FunctionId.TEXTAFTER:
            {
                string text = texts[0];
                string delimiter = texts[1];
                // instance defaults to 1, and a negative instance counts from the end. Zero fails,
                // and so does an instance whose absolute value plus the delimiter length minus 1
                // exceeds the text length. Example: 'a,b' with ',' allows instances -3 to 3.
                int instance = 1;
                bool matchEnd = false;
                if (numbers != null && numbers.Length != 0)
                {
                    instance = (int)numbers[0];
                    if (instance == 0 || delimiter.Length > 0 && Math.Abs(instance) + delimiter.Length - 1 > text.Length)
                    {
                        return ErrorValue.InvalidValue;
                    }
                    if (numbers.Length > 1)
                    {
                        int mode = (int)numbers[1];
                        // Match mode 1 upper-cases both strings for matching. Positions found in
                        // the upper-cased text are then applied to the original texts[0]. Any mode
                        // other than 0 or 1 is InvalidValue, and the match-end flag follows the
                        // same rule.
                        if (mode == 1)
                        {
                            text = text.ToUpper();
                            delimiter = delimiter.ToUpper();
                        }
                        else if (mode != 0)
                        {
                            return ErrorValue.InvalidValue;
                        }
                        if (numbers.Length > 2)
                        {
                            mode = (int)numbers[2];
                            if (mode == 1)
                            {
                                matchEnd = true;
                            }
                            else if (mode != 0)
                            {
                                return ErrorValue.InvalidValue;
                            }
                        }
                    }
                }
                // An empty delimiter: TEXTBEFORE returns empty text for a positive instance and
                // the whole text for a negative one, and TEXTAFTER does the reverse.
                if (delimiter.Length == 0)
                {
                    if ((instance < 0) == (function == FunctionId.TEXTAFTER))
                    {
                        return SortKey.Empty;
                    }
                    return new SortKey(texts[0]);
                }
                // A negative instance searches from the end for the (-instance)th match through
                // LastIndexOfOccurrence.
                int position = instance < 0 ? TextFinder.LastIndexOfOccurrence(text, delimiter, -instance) : TextFinder.IndexOfOccurrence(text, delimiter, instance);
                if (position < 0)
                {
                    // With match-end set, a missing delimiter gives empty text for TEXTAFTER and
                    // the whole text for TEXTBEFORE when the instance is positive, and the reverse
                    // when it is negative. Without match-end, the sixth argument is returned
                    // normalized as the not-found value, or NotAvailable when it is absent.
                    if (matchEnd)
                    {
                        if ((instance > 0) == (function == FunctionId.TEXTAFTER))
                        {
                            return SortKey.Empty;
                        }
                        return new SortKey(texts[0]);
                    }
                    if (args.Length < 6)
                    {
                        return ErrorValue.NotAvailable;
                    }
                    return args[5].Normalize(context);
                }
                if (function == FunctionId.TEXTAFTER)
                {
                    return new SortKey(texts[0].Substring(position + delimiter.Length));
                }
                return new SortKey(texts[0].Substring(0, position));
            }
            default:
                return null;
        }
    }

    /// <summary>
    /// Entry point for bond and coupon functions. The first dateCount arguments become DateTime
    /// values, and the rest, up to numberCount, become numbers. Every case reads numbers[0], so at
    /// least one number must follow the dates. Most cases require dates[0] &lt; dates[1], a
    /// truncated frequency of 1, 2 or 4, and a basis from 0 to 4.
    /// </summary>
    public static Cell2 EvaluateBondFunction(FunctionId function, Cell2[] args, EvalContext context, int dateCount, int numberCount, ArgFlags flags)
    {
        DateTime[] dates = new DateTime[dateCount];
        ErrorValue error = ValueFactory2.FillDateArgs(args, context, 0, dates, flags);
        if (error != null)
        {
            return error;
        }
        double[] numbers = null;
        if (args.Length > dateCount)
        {
            numbers = new double[Math.Min(args.Length - dateCount, numberCount)];
            error = ValueFactory2.FillDoubleArgs(args, context, dateCount, numbers, flags);
            if (error != null)
            {
                return error;
            }
        }
        switch (function)
        {
            case FunctionId.COUPDAYBS:
            case FunctionId.COUPDAYS:
            case FunctionId.COUPDAYSNC:
            case FunctionId.COUPNCD:
            case FunctionId.COUPNUM:
            case FunctionId.COUPPCD:
            {
                // Only a strictly earlier first date, an allowed frequency and a basis in range
                // reach the helpers. Every other combination, including an unsupported frequency,
                // ends in NumberInvalid below.
                if (dates[0] < dates[1])
                {
                    int frequency = (int)numbers[0];
                    if (frequency == 1 || frequency == 2 || frequency == 4)
                    {
                        int basis = 0;
                        if (numbers.Length > 1)
                        {
                            if (numbers[1] < 0d || numbers[1] >= 5d)
                            {
                                return ErrorValue.NumberInvalid;
                            }
                            basis = (int)numbers[1];
                        }
                        switch (function)
                        {
                            case FunctionId.COUPDAYBS:
                                return new NumberValue(FinancialMath.AccruedDays(dates[0], dates[1], (int)numbers[0], basis));
                            case FunctionId.COUPDAYS:
                                return new NumberValue(FinancialMath.CouponPeriodDays(dates[0], dates[1], (int)numbers[0], basis));
                            case FunctionId.COUPDAYSNC:
                                return new NumberValue(FinancialMath.DaysToNextCoupon(dates[0], dates[1], (int)numbers[0], basis));
                            case FunctionId.COUPNUM:
                                return new NumberValue(FinancialMath.MonthsBetween(dates[0], dates[1], (int)numbers[0], basis));
                            case FunctionId.COUPNCD:
                                // The two ids that return dates pass 12 / frequency months per
                                // period, so frequencies 1, 2 and 4 give 12, 6 and 3. The DateTime
                                // is then wrapped through context.CreateDate.
                                return context.CreateDate(FinancialMath.PreviousCouponDate(dates[0], dates[1], 12 / (int)numbers[0]));
                            case FunctionId.COUPPCD:
                                return context.CreateDate(FinancialMath.NextCouponDate(dates[0], dates[1], 12 / (int)numbers[0]));
                        }
                    }
                }
                return ErrorValue.NumberInvalid;
            }
            case FunctionId.ACCRINTM:
            {
                if (dates[0] < dates[1] && numbers[0] > 0d)
                {
                    // The first number must be positive. The par value defaults to 1000 and must
                    // be positive when given. The basis is optional and comes after it.
                    double parValue = 1000d;
                    int basis = 0;
                    if (numbers.Length > 1)
                    {
                        if (numbers[1] <= 0d)
                        {
                            return ErrorValue.NumberInvalid;
                        }
                        parValue = numbers[1];
                        if (numbers.Length > 2)
                        {
                            if (numbers[2] < 0d || numbers[2] >= 5d)
                            {
                                return ErrorValue.NumberInvalid;
                            }
                            basis = (int)numbers[2];
                        }
                    }
                    return new NumberValue(FinancialMath.DiscountFactorFraction(dates[0], dates[1], numbers[0], parValue, basis));
                }
                return ErrorValue.NumberInvalid;
            }
            case FunctionId.INTRATE:
            case FunctionId.RECEIVED:
            case FunctionId.DISC:
            case FunctionId.PRICEDISC:
            case FunctionId.YIELDDISC:
            {
                // These five ids share the same checks: two positive numbers and an optional basis
                // as the third number.
                if (dates[0] < dates[1] && numbers[0] > 0d && numbers[1] > 0d)
                {
                    int basis = 0;
                    if (numbers.Length > 2)
                    {
                        if (numbers[2] < 0d || numbers[2] >= 5d)
                        {
                            return ErrorValue.NumberInvalid;
                        }
                        basis = (int)numbers[2];
                    }
                    switch (function)
                    {
                        case FunctionId.DISC:
                            return new NumberValue(FinancialMath.DiscountRateFraction(dates[0], dates[1], numbers[0], numbers[1], basis));
                        case FunctionId.INTRATE:
                            return new NumberValue(FinancialMath.PremiumFraction(dates[0], dates[1], numbers[0], numbers[1], basis));
                        case FunctionId.PRICEDISC:
                            return new NumberValue(FinancialMath.RemainingValue(dates[0], dates[1], numbers[0], numbers[1], basis));
                        case FunctionId.RECEIVED:
                            return new NumberValue(FinancialMath.ReverseDiscountPrice(dates[0], dates[1], numbers[0], numbers[1], basis));
                        case FunctionId.YIELDDISC:
                            return new NumberValue(FinancialMath.DiscountPremiumRatio(dates[0], dates[1], numbers[0], numbers[1], basis));
                    }
                }
                return ErrorValue.NumberInvalid;
            }
            case FunctionId.DURATION:
            case FunctionId.MDURATION:
            {
                // DURATION and MDURATION share one helper, and the last flag is true only for
                // MDURATION.
                if (dates[0] < dates[1] && numbers[0] >= 0d && numbers[1] >= 0d)
                {
                    int frequency = (int)numbers[2];
                    if (frequency == 1 || frequency == 2 || frequency == 4)
                    {
                        int basis = 0;
                        if (numbers.Length > 3)
                        {
                            if (numbers[3] < 0d || numbers[3] >= 5d)
                            {
                                return ErrorValue.NumberInvalid;
                            }
                            basis = (int)numbers[3];
                        }
                        return new NumberValue(FinancialMath.Duration(dates[0], dates[1], numbers[0], numbers[1], (int)numbers[2], basis, function == FunctionId.MDURATION));
                    }
                }
                return ErrorValue.NumberInvalid;
            }
            case FunctionId.PRICE:
            {
                if (dates[0] < dates[1] && numbers[0] >= 0d && numbers[1] >= 0d && numbers[2] > 0d)
                {
                    int frequency = (int)numbers[3];
                    if (frequency == 1 || frequency == 2 || frequency == 4)
                    {
                        int basis = 0;
                        if (numbers.Length > 4)
                        {
                            if (numbers[4] < 0d || numbers[4] >= 5d)
                            {
                                return ErrorValue.NumberInvalid;
                            }
                            basis = (int)numbers[4];
                        }
                        // The third number is truncated to a whole value before being passed on as
                        // a double.
                        return new NumberValue(FinancialMath.DiscountedPriceFromYield(dates[0], dates[1], numbers[0], numbers[1], (double)(int)numbers[2], (int)numbers[3], basis));
                    }
                }
                return ErrorValue.NumberInvalid;
            }
            case FunctionId.YIELD:
            {
                if (dates[0] < dates[1] && numbers[0] >= 0d && numbers[1] > 0d && numbers[2] > 0d)
                {
                    int frequency = (int)numbers[3];
                    if (frequency == 1 || frequency == 2 || frequency == 4)
                    {
                        int basis = 0;
                        if (numbers.Length > 4)
                        {
                            if (numbers[4] < 0d || numbers[4] >= 5d)
                            {
                                return ErrorValue.NumberInvalid;
                            }
                            basis = (int)numbers[4];
                        }
                        // YIELD returns the helper's Cell2 directly instead of wrapping a double.
                        return FinancialMath.OddPeriodYield(dates[0], dates[1], numbers[0], numbers[1], (double)(int)numbers[2], (int)numbers[3], basis);
                    }
                }
                return ErrorValue.NumberInvalid;
            }
            case FunctionId.PRICEMAT:
            {
                // The three-date checks put dates[2] first, then dates[0], then dates[1], all
                // strictly ordered.
                if (dates[2] < dates[0] && dates[0] < dates[1] && numbers[0] >= 0d && numbers[1] >= 0d)
                {
                    int basis = 0;
                    if (numbers.Length > 2)
                    {
                        if (numbers[2] < 0d || numbers[2] >= 5d)
                        {
                            return ErrorValue.NumberInvalid;
                        }
                        basis = (int)numbers[2];
                    }
                    return new NumberValue(FinancialMath.OddLastCouponPrice(dates[0], dates[1], dates[2], numbers[0], numbers[1], basis));
                }
                return ErrorValue.NumberInvalid;
            }
            case FunctionId.YIELDMAT:
            {
                if (dates[2] < dates[0] && dates[0] < dates[1] && numbers[0] >= 0d && numbers[1] > 0d)
                {
                    int basis = 0;
                    if (numbers.Length > 2)
                    {
                        if (numbers[2] < 0d || numbers[2] >= 5d)
                        {
                            return ErrorValue.NumberInvalid;
                        }
                        basis = (int)numbers[2];
                    }
                    return new NumberValue(FinancialMath.OddLastCouponYield(dates[0], dates[1], dates[2], numbers[0], numbers[1], basis));
                }
                return ErrorValue.NumberInvalid;
            }
            case FunctionId.ODDLPRICE:
            case FunctionId.ODDLYIELD:
            {
                if (dates[2] < dates[0] && dates[0] < dates[1] && numbers[0] >= 0d && numbers[1] >= 0d && numbers[2] >= 0d)
                {
                    int frequency = (int)numbers[3];
                    if (frequency == 1 || frequency == 2 || frequency == 4)
                    {
                        int basis = 0;
                        if (numbers.Length > 4)
                        {
                            if (numbers[4] < 0d || numbers[4] >= 5d)
                            {
                                return ErrorValue.NumberInvalid;
                            }
                            basis = (int)numbers[4];
                        }
                        // ODDLPRICE and ODDLYIELD share OddFirstPeriodYield, and its final flag is
                        // true for ODDLPRICE.
                        return new NumberValue(FinancialMath.OddFirstPeriodYield(dates[0], dates[1], dates[2], numbers[0], numbers[1], numbers[2], (int)numbers[3], basis, function == FunctionId.ODDLPRICE));
                    }
                }
                return ErrorValue.NumberInvalid;
            }
            case FunctionId.ACCRINT:
            {
                // ACCRINT requires dates[0] before dates[2] and does not compare dates[1]. When
                // there are more than seven arguments, the eighth is converted as a boolean and
                // any conversion error from it is returned.
                if (dates[0] < dates[2] && numbers[0] > 0d && numbers[1] > 0d)
                {
                    int frequency = (int)numbers[2];
                    if (frequency == 1 || frequency == 2 || frequency == 4)
                    {
                        int basis = 0;
                        if (numbers.Length > 3)
                        {
                            if (numbers[3] < 0d || numbers[3] >= 5d)
                            {
                                return ErrorValue.NumberInvalid;
                            }
                            basis = (int)numbers[3];
                            if (args.Length > 7)
                            {
                                bool[] methods = new bool[1];
                                error = ValueFactory2.FillBoolArgs(args, context, 7, methods);
                                if (error != null)
                                {
                                    return error;
                                }
                            }
                        }
                        return FinancialMath.OddFirstCouponInterest(dates[0], dates[1], dates[2], numbers[0], numbers[1], (int)numbers[2], basis);
                    }
                }
                return ErrorValue.NumberInvalid;
            }
            case FunctionId.ODDFPRICE:
            {
                // ODDFPRICE needs four strictly ordered dates: dates[2] < dates[0] < dates[3] <
                // dates[1].
                if (dates[2] < dates[0] && dates[0] < dates[3] && dates[3] < dates[1] && numbers[0] >= 0d && numbers[1] >= 0d && numbers[2] >= 0d)
                {
                    int frequency = (int)numbers[3];
                    if (frequency == 1 || frequency == 2 || frequency == 4)
                    {
                        int basis = 0;
                        if (numbers.Length > 4)
                        {
                            if (numbers[4] < 0d || numbers[4] >= 5d)
                            {
                                return ErrorValue.NumberInvalid;
                            }
                            basis = (int)numbers[4];
                        }
                        return new NumberValue(FinancialMath.OddFirstPeriodPrice(dates[0], dates[1], dates[2], dates[3], numbers[0], numbers[1], numbers[2], (int)numbers[3], basis));
                    }
                }
                return ErrorValue.NumberInvalid;
            }
            case FunctionId.ODDFYIELD:
            {
                if (dates[2] < dates[0] && dates[0] < dates[3] && dates[3] < dates[1] && numbers[0] >= 0d && numbers[1] > 0d && numbers[2] > 0d)
                {
                    int frequency = (int)numbers[3];
                    if (frequency == 1 || frequency == 2 || frequency == 4)
                    {
                        int basis = 0;
                        if (numbers.Length > 4)
                        {
                            if (numbers[4] < 0d || numbers[4] >= 5d)
                            {
                                return ErrorValue.NumberInvalid;
                            }
                            basis = (int)numbers[4];
                        }
                        // ODDFYIELD is solved through OddYieldSolver. The value 0.05 is passed
                        // both to the constructor and as the starting value for Solve.
                        OddYieldSolver solver = new OddYieldSolver(dates[0], dates[1], dates[2], dates[3], numbers[0], numbers[1], (int)numbers[2], (int)numbers[3], basis, 0.05);
                        return solver.Solve(0.05);
                    }
                }
                return ErrorValue.NumberInvalid;
            }
            default:
                return null;
        }
    }

    /// <summary>
    /// Handles BETA_DIST: numberCount numbers, then boolCount booleans right after them. The bounds
    /// are then read again from argument index 4 onward, so the positions line up only when the
    /// caller passes numberCount 3 and boolCount 1. Any other id returns null.
    /// </summary>
    public static Cell2 EvaluateBetaDistribution(FunctionId function, Cell2[] args, EvalContext context, int numberCount, int boolCount, ArgFlags flags)
    {
        double[] numbers = new double[numberCount];
        ErrorValue error = ValueFactory2.FillDoubleArgs(args, context, 0, numbers, flags);
        if (error != null)
        {
            return error;
        }
        bool[] switches = new bool[boolCount];
        error = ValueFactory2.FillBoolArgs(args, context, numberCount, switches);
        if (error != null)
        {
            return error;
        }
        if (function == FunctionId.BETA_DIST)
        {
            double lowerBound = 0.0;
            double upperBound = 1.0;
            if (args.Length > 4)
            {
                // bounds takes every argument from index 4 on. The first is the lower bound and
                // the second, when present, the upper bound; the defaults are 0 and 1.
                double[] bounds = new double[args.Length - 4];
                error = ValueFactory2.FillDoubleArgs(args, context, 4, bounds, flags);
                if (error != null)
                {
                    return error;
                }
                lowerBound = bounds[0];
                if (bounds.Length > 1)
                {
                    upperBound = bounds[1];
                }
            }
            return StatisticalDistributions.BoundedBeta(numbers[0], numbers[1], numbers[2], lowerBound, upperBound, switches[0]);
        }
        return null;
    }

    /// <summary>
    /// Reads numberCount numbers, then dateCount dates, then up to extraCount further numbers. Both
    /// cases read extras[0] to extras[2], so at least three arguments must follow the dates. A
    /// fourth extra, when present, is truncated to an int that defaults to 0.
    /// </summary>
    public static Cell2 EvaluateDepreciationFunction(FunctionId function, Cell2[] args, EvalContext context, int numberCount, int dateCount, int extraCount, ArgFlags flags)
    {
        double[] numbers = new double[numberCount];
        ErrorValue error = ValueFactory2.FillDoubleArgs(args, context, 0, numbers, flags);
        if (error != null)
        {
            return error;
        }
        DateTime[] dates = new DateTime[dateCount];
        error = ValueFactory2.FillDateArgs(args, context, numberCount, dates, flags);
        if (error != null)
        {
            return error;
        }
        double[] extras = null;
        if (args.Length > numberCount + dateCount)
        {
            extras = new double[Math.Min(args.Length - numberCount - dateCount, extraCount)];
            error = ValueFactory2.FillDoubleArgs(args, context, numberCount + dateCount, extras, flags);
            if (error != null)
            {
                return error;
            }
        }
        switch (function)
        {
            case FunctionId.AMORDEGRC:
                return FinancialMath.PartialPeriodAmount(numbers[0], dates[0], dates[1], extras[0], extras[1], extras[2], (extras.Length > 3) ? ((int)extras[3]) : 0);
            case FunctionId.AMORLINC:
                return FinancialMath.PartialPeriodReturn(numbers[0], dates[0], dates[1], extras[0], extras[1], extras[2], (extras.Length > 3) ? ((int)extras[3]) : 0);
            default:
                return null;
        }
    }

    /// <summary>
    /// Moves and resizes a reference. The first argument is followed to a reference and shifted by
    /// the truncated row and column offsets, and it may be given a new height and width. Each edge
    /// is checked against the workbook limits, and an edge out of range gives InvalidReference. A
    /// non-reference first argument, error or not, is returned unchanged.
    /// </summary>
    internal static Cell2 EvaluateOffset(CellFlags flags, Cell2[] args, EvalContext context)
    {
        Cell2 reference = ValueFactory2.FollowReferenceChain(args[0], context);
        if (reference.DataType() != ValueKind4.Reference)
        {
            return reference;
        }
        AreaToken area = ((ReferenceOperand2)reference).GetArea();
        // An area reached through a defined name must cover a single sheet, and a name whose
        // definition kind is 0 and whose Formula is null is rejected.
        if (area.HasDefinedName())
        {
            CellRef sheetRef = area.ResolveSheetRef((EvalContext2)context);
            if (sheetRef.FirstSheet != sheetRef.LastSheet)
            {
                return ErrorValue.InvalidValue;
            }
            NameDefinition name = context.Workbook.Worksheets.GetNameList()[(int)sheetRef.WorkbookIndex];
            if ((int)name.GetDefinitionKind() == 0 && name.Formula == null)
            {
                return ErrorValue.InvalidValue;
            }
        }
        int height = area.GetRowCount();
        int width = area.GetColumnCount();
        // Up to four numbers follow the reference: row shift, column shift, height and width.
        // offsets[0] and offsets[1] are read without a length check, so at least three arguments
        // are expected.
        double[] offsets = new double[Math.Min(args.Length - 1, 4)];
        ErrorValue error = ValueFactory2.FillDoubleArgs(args, context, 1, offsets, ArgFlags.All);
        if (error != null)
        {
            return error;
        }
        int firstRow = area.GetFirstRow() + (int)offsets[0];
        if (firstRow < 0 || firstRow > context.Workbook.GetMaxRow())
        {
            return ErrorValue.InvalidReference;
        }
        int firstColumn = area.GetFirstColumn() + (int)offsets[1];
        if (firstColumn < 0 || firstColumn > context.Workbook.GetMaxColumn())
        {
            return ErrorValue.InvalidReference;
        }
        // Height and width keep the area's extent unless supplied. An omitted argument (the Empty2
        // sentinel) keeps it, while an explicit 0 is InvalidReference. offsets index i matches
        // args index i + 1.
        if (offsets.Length > 2)
        {
            if (!ReferenceEquals(args[3], ArgumentSentinels.Empty2))
            {
                if (offsets[2] == 0.0)
                {
                    return ErrorValue.InvalidReference;
                }
                // NormalizeExtent maps fractional and negative sizes. A result at or below 0 makes
                // the range grow upward or leftward from the shifted corner.
                height = NormalizeExtent(offsets[2]);
            }
            if (offsets.Length > 3 && !ReferenceEquals(args[4], ArgumentSentinels.Empty2))
            {
                if (offsets[3] == 0.0)
                {
                    return ErrorValue.InvalidReference;
                }
                width = NormalizeExtent(offsets[3]);
            }
        }
        int lastRow;
        // A height at or below 0 keeps the shifted row as the last row and moves the first row up.
        // Example: firstRow 10 with height -3 gives rows 8 to 10, while height 3 gives rows 10 to
        // 12.
        if (height <= 0)
        {
            lastRow = firstRow;
            firstRow = firstRow + height + 1;
            if (firstRow < 0 || firstRow > context.Workbook.GetMaxRow())
            {
                return ErrorValue.InvalidReference;
            }
        }
        else
        {
            lastRow = firstRow + height - 1;
            if (lastRow < 0 || lastRow > context.Workbook.GetMaxRow())
            {
                return ErrorValue.InvalidReference;
            }
        }
        int lastColumn;
        if (width <= 0)
        {
            lastColumn = firstColumn;
            firstColumn = firstColumn + width + 1;
            if (firstColumn < 0 || firstColumn > context.Workbook.GetMaxColumn())
            {
                return ErrorValue.InvalidReference;
            }
        }
        else
        {
            lastColumn = firstColumn + width - 1;
            if (lastColumn < 0 || lastColumn > context.Workbook.GetMaxColumn())
            {
                return ErrorValue.InvalidReference;
            }
        }
        if (firstRow == lastRow && firstColumn == lastColumn)
        {
            return new ReferenceOperand2(flags, area.WithCell(firstRow, firstColumn));
        }
        return new ReferenceOperand2(flags, area.WithArea(firstRow, firstColumn, lastRow, lastColumn));
    }

    /// <summary>
    /// Returns the element, row, column or area picked by 1-based indexes from a reference, union
    /// or array. The first loop dereferences names and functions until it reaches a value that is
    /// neither, or one that yields an array. The index arguments are then read, and a second loop
    /// unwraps operators until a reference or a materialized array remains. The index checks run
    /// against that value.
    /// </summary>
    internal static Cell2 EvaluateIndex(CellFlags flags, Cell2[] args, EvalContext context)
    {
        Cell2 source = args[0];
        ValueKind4 kind;
        while (true)
        {
            kind = source.DataType();
            if (kind == ValueKind4.Error)
            {
                return source;
            }
            if (kind == ValueKind4.Null)
            {
                return ErrorValue.InvalidValue;
            }
            if (kind != ValueKind4.Name && kind != ValueKind4.Function || source.ValueType() == CellFlags.ValueArray || source.ValueType() != CellFlags.Value && source.GetFlags(context) == CellFlags.Array)
            {
                break;
            }
            source = source.Dereference(context);
        }
        double[] numbers = new double[Math.Min(args.Length - 1, 3)];
        ErrorValue error = ValueFactory2.FillDoubleArgs(args, context, 1, numbers, ArgFlags.All);
        if (error != null)
        {
            return error;
        }
        // Row and column are truncated and must not be negative. An omitted column stays -1, which
        // is distinct from an explicit 0. The area number defaults to 1 and must be at least 1.
        int row = (int)numbers[0];
        if (row < 0)
        {
            return ErrorValue.InvalidValue;
        }
        int column = -1;
        int areaNumber = 1;
        if (numbers.Length > 1)
        {
            column = (int)numbers[1];
            if (column < 0)
            {
                return ErrorValue.InvalidValue;
            }
            if (numbers.Length > 2)
            {
                areaNumber = (int)numbers[2];
                if (areaNumber < 1)
                {
                    return ErrorValue.InvalidValue;
                }
            }
        }
        bool fromUnion = false;
        bool resolved = false;
        while (!resolved)
        {
            kind = source.DataType();
            if (kind == ValueKind4.Error)
            {
                return source;
            }
            if (kind == ValueKind4.Null)
            {
                return ErrorValue.InvalidValue;
            }
            if (kind == ValueKind4.Reference)
            {
                AreaToken area = ((ReferenceOperand2)source).GetArea();
                // When the column is omitted, a two-dimensional area is ambiguous and gives
                // InvalidReference; a single row or column is accepted.
                if (column < 0 && area.GetRowCount() > 1 && area.GetColumnCount() > 1)
                {
                    return ErrorValue.InvalidReference;
                }
                break;
            }
            if (kind == ValueKind4.Name || kind == ValueKind4.Function)
            {
                if (source.ValueType() == CellFlags.ValueArray || source.ValueType() != CellFlags.Value && source.GetFlags(context) == CellFlags.Array)
                {
                    break;
                }
                source = source.Dereference(context);
                continue;
            }
            // A value that is neither an operator nor a reference is used as it stands, except
            // that an array value fails when the context asks for quoted output.
            if (kind != ValueKind4.Operator)
            {
                if (source.ValueType() == CellFlags.Array && context.IsQuotedOutput())
                {
                    return ErrorValue.InvalidValue;
                }
                break;
            }
            // Operator nodes are unwrapped by their numeric ValueKind. Kind 16 splits into leaf
            // operands, picks the requested area and resets areaNumber to 1. Kind 18 unwraps its
            // operand and sets fromUnion, after which a kind 16 node is InvalidValue. Kinds 21, 15
            // and 17 unwrap or dereference. Any other kind is evaluated into a cursor, which ends
            // the loop.
            switch (source.ValueKind())
            {
                case 16:
                {
                    if (fromUnion)
                    {
                        return ErrorValue.InvalidValue;
                    }
                    Cell2[] areas = ValueFactory2.CollectLeafOperands((ResultFactory)source);
                    // Example: three leaf areas with area number 2 select areas[1], while area
                    // number 4 is InvalidReference.
                    if (areaNumber > areas.Length)
                    {
                        return ErrorValue.InvalidReference;
                    }
                    source = areas[areaNumber - 1];
                    areaNumber = 1;
                    break;
                }
                case 21:
                    source = ((ParseNode)source).GetOperand();
                    break;
                case 18:
                    source = ((ParseNode)source).GetOperand();
                    fromUnion = true;
                    break;
                case 15:
                case 17:
                    source = source.Dereference(context);
                    break;
                default:
                {
                    ICursor cursor = ArrayViewFactory.Evaluate(source, context);
                    if (cursor.IsSingleCell() && context.IsQuotedOutput())
                    {
                        return ErrorValue.InvalidValue;
                    }
                    source = new GridMatrixView(cursor);
                    resolved = true;
                    break;
                }
            }
        }
        // An area number above 1 that no kind 16 node used up cannot be met.
        if (areaNumber > 1)
        {
            return ErrorValue.InvalidReference;
        }
        // Row 0 with column 0 or omitted returns the whole source. The index calls write a value
        // back into their index array, and each result is kept only when the zero-based index is
        // below that value; otherwise the result is InvalidReference.
        if (row == 0)
        {
            if (column <= 0)
            {
                return source;
            }
            int[] columnIndex = new int[1] { column - 1 };
            Cell2 columnResult = source.GetPreviousIndex(columnIndex, context);
            if (column > columnIndex[0])
            {
                return ErrorValue.InvalidReference;
            }
            return columnResult;
        }
        if (column <= 0)
        {
            row--;
            int[] rowIndex = new int[1] { row };
            Cell2 rowResult = source.GetNextIndex(rowIndex, context);
            // With the column omitted and a written-back value of exactly 1, the same zero-based
            // index is retried through GetPreviousIndex. That result is returned if the index is
            // below its new written-back value; otherwise the check that follows yields
            // InvalidReference.
            if (column < 0 && rowIndex[0] == 1)
            {
                rowIndex[0] = row;
                rowResult = source.GetPreviousIndex(rowIndex, context);
                if (row < rowIndex[0])
                {
                    return rowResult;
                }
            }
            if (row < rowIndex[0])
            {
                return rowResult;
            }
            return ErrorValue.InvalidReference;
        }
        // With both indexes given, Fill receives the zero-based pair. Example: row 2, column 3
        // passes {1, 2}.
        int[] position = new int[2] { row - 1, column - 1 };
        Cell2 result = source.Fill(position, context, true);
        if (row > position[0] || column > position[1])
        {
            return ErrorValue.InvalidReference;
        }
        return result;
    }

    /// <summary>
    /// Returns a 1-based row or column number, chosen by isRow. With an argument it is taken from
    /// the first cell of the referenced area; without one it is the evaluating cell's.
    /// </summary>
    public static Cell2 EvaluateRowOrColumn(Cell2[] args, EvalContext context, bool isRow)
    {
        if (args == null || args.Length < 1)
        {
            // Inside an array, shared or table formula, the number comes from the formula's
            // anchor. MoveToAnchor changes the context's current row and column, so both are saved
            // before it and restored afterwards. Example: an anchor at zero-based row 4 gives 5.
            if (context.ContextKind == Context2.ArrayFormula)
            {
                Cell4 cell = (Cell4)context.Owner;
                if (cell.GetKind() == CellKind7.ArrayFormula || cell.GetKind() == CellKind7.SharedFormula || cell.GetKind() == CellKind7.TableFormula)
                {
                    int row = context.CurrentRow;
                    short column = context.CurrentColumn;
                    cell.Formula.MoveToAnchor((EvalContext2)context);
                    int index = isRow ? context.CurrentRow : context.CurrentColumn;
                    context.CurrentRow = row;
                    context.CurrentColumn = column;
                    return new NumberValue(index + 1);
                }
            }
            return new NumberValue((isRow ? context.CurrentRow : context.CurrentColumn) + 1);
        }
        Cell2 reference = ValueFactory2.FollowReferenceChain(args[0], context);
        if (reference.IsFault())
        {
            return reference;
        }
        AreaToken area = ((ReferenceOperand2)reference).GetArea();
        return new NumberValue(1.0 + (isRow ? area.GetFirstRow() : area.GetFirstColumn()));
    }

    /// <summary>
    /// Answers the request named by the upper-cased first argument, either about the cell the
    /// optional second argument refers to or about the evaluating cell. The request is compared
    /// with pooled strings in turn. Position requests return 1-based numbers, the address and file
    /// requests build text, and eight requests read format or content data from the sheet's cells.
    /// An unmatched request ends in InvalidValue after any reference is checked.
    /// </summary>
    public static Cell2 EvaluateCellInfo(Cell2[] args, EvalContext context)
    {
        string[] infoTypes = new string[1];
        Cell2 result = ValueFactory2.FillStringArgs(args, context, 0, infoTypes);
        if (result != null)
        {
            return result;
        }
        infoTypes[0] = infoTypes[0].ToUpper();
        string infoType = infoTypes[0];
        // First request: the 1-based column of the evaluating cell or of the referenced area's
        // first cell. A non-reference second argument is returned unchanged, and a reference into
        // a workbook that IsAvailable rejects gives NotAvailable.
        if (infoType == StringPool.Lookup(-187795166))
        {
            if (args.Length < 2)
            {
                return new NumberValue(context.CurrentColumn + 1.0);
            }
            result = ValueFactory2.FollowReferenceChain(args[1], context);
            if (result.DataType() != ValueKind4.Reference)
            {
                return result;
            }
            AreaToken area = ((ReferenceOperand2)result).GetArea();
            if (area.GetSheetRef() != null && !context.Workbook.IsAvailable((int)area.GetSheetRef().WorkbookIndex))
            {
                return ErrorValue.NotAvailable;
            }
            return new NumberValue(area.GetFirstColumn() + 1.0);
        }
        // Second request: the same as the first, for rows.
        if (infoType == StringPool.Lookup(-187795148))
        {
            if (args.Length < 2)
            {
                return new NumberValue(context.CurrentRow + 1.0);
            }
            result = ValueFactory2.FollowReferenceChain(args[1], context);
            if (result.DataType() != ValueKind4.Reference)
            {
                return result;
            }
            AreaToken area = ((ReferenceOperand2)result).GetArea();
            if (area.GetSheetRef() != null && !context.Workbook.IsAvailable((int)area.GetSheetRef().WorkbookIndex))
            {
                return ErrorValue.NotAvailable;
            }
            return new NumberValue(area.GetFirstRow() + 1.0);
        }
        // Third request: an absolute address. Without a reference it comes from
        // DateConverter3.FormatAddress with both absolute flags set. With one it is $column$row,
        // prefixed by the bracketed file name, the sheet name and a pooled separator when the area
        // lies on another existing sheet. A range spanning several sheets is InvalidValue.
        if (infoType == StringPool.Lookup(-187795138))
        {
            if (args.Length < 2)
            {
                return new SortKey(DateConverter3.FormatAddress(context.CurrentRow, (int)context.CurrentColumn, true, true));
            }
            result = ValueFactory2.FollowReferenceChain(args[1], context);
            if (result.DataType() != ValueKind4.Reference)
            {
                return result;
            }
            AreaToken area = ((ReferenceOperand2)result).GetArea();
            CellRef sheetRef = area.GetSheetRef();
            if (sheetRef != null)
            {
                if (!context.Workbook.IsAvailable((int)sheetRef.WorkbookIndex))
                {
                    return ErrorValue.NotAvailable;
                }
                if (sheetRef.FirstSheet != sheetRef.LastSheet)
                {
                    return ErrorValue.InvalidValue;
                }
                if (sheetRef.FirstSheet != context.SheetIndex && sheetRef.FirstSheet < context.Workbook.Worksheets.Count)
                {
                    string sheetName = context.Workbook.Worksheets[(int)sheetRef.FirstSheet].GetName();
                    StringBuilder builder = new StringBuilder();
                    bool quoted = TextRules.NeedsQuoting(sheetName, (ConfigurationBase)context.CreateFormatOptions());
                    if (quoted)
                    {
                        builder.Append('\'');
                    }
                    // The full name is converted to backslashes, so LastIndexOf('\\') + 1 marks
                    // where the file part starts, or 0 when there is no backslash.
                    string fileName = context.Workbook.Document.GetFullName();
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        fileName = fileName.Replace('/', '\\');
                        builder.Append('[');
                        TextUtil.AppendSubstring(builder, fileName, fileName.LastIndexOf('\\') + 1);
                        builder.Append(']');
                    }
                    builder.Append(sheetName);
                    if (quoted)
                    {
                        builder.Append('\'');
                    }
                    builder.Append(StringPool.Lookup(-187795028));
                    DateConverter3.AppendColumnName(builder, area.GetFirstColumn());
                    builder.Append('$');
                    builder.Append(area.GetFirstRow() + 1);
                    return new SortKey(builder.ToString());
                }
            }
            StringBuilder address = new StringBuilder(16);
            address.Append('$');
            DateConverter3.AppendColumnName(address, area.GetFirstColumn());
            address.Append('$');
            address.Append(area.GetFirstRow() + 1);
            return new SortKey(address.ToString());
        }
        // Fourth request: the folder part, the file part in brackets, then the sheet name. The
        // sheet is the evaluating one unless a reference names another existing sheet. A null or
        // empty document name gives empty text.
        if (infoType == StringPool.Lookup(-187795182))
        {
            string sheetName = context.CurrentSheet.GetName();
            StringBuilder builder = new StringBuilder();
            if (args.Length > 1)
            {
                result = ValueFactory2.FollowReferenceChain(args[1], context);
                if (result.DataType() != ValueKind4.Reference)
                {
                    return result;
                }
                CellRef sheetRef = ((ReferenceOperand2)result).GetArea().GetSheetRef();
                if (sheetRef != null)
                {
                    if (!context.Workbook.IsAvailable((int)sheetRef.WorkbookIndex))
                    {
                        return ErrorValue.NotAvailable;
                    }
                    if (sheetRef.FirstSheet < context.Workbook.Worksheets.Count)
                    {
                        sheetName = context.Workbook.Worksheets[(int)sheetRef.FirstSheet].GetName();
                    }
                }
            }
            string fileName = context.Workbook.Document.GetFullName();
            if (fileName == null || fileName == string.Empty)
            {
                return SortKey.Empty;
            }
            fileName = fileName.Replace('/', '\\');
            int separator = fileName.LastIndexOf('\\');
            builder.Append(fileName, 0, separator + 1);
            builder.Append('[');
            TextUtil.AppendSubstring(builder, fileName, separator + 1);
            builder.Append(']');
            builder.Append(sheetName);
            return new SortKey(builder.ToString());
        }
        // Eight further requests share one target lookup. Row and column come from the referenced
        // area's first cell or the evaluating cell, and the cells come from the referenced sheet
        // or the current one. A reference into another workbook is NotAvailable, and a sheet index
        // past the end is InvalidReference.
        if (infoType == StringPool.Lookup(-187795188) || infoType == StringPool.Lookup(-187705335) || infoType == StringPool.Lookup(-187794973) || infoType == StringPool.Lookup(-187745305) || infoType == StringPool.Lookup(-187794953) || infoType == StringPool.Lookup(-187794950) || infoType == StringPool.Lookup(-187794999) || infoType == StringPool.Lookup(-187794990))
        {
            Worksheet2 cells = null;
            int row = context.CurrentRow;
            int column = context.CurrentColumn;
            if (args.Length > 1)
            {
                result = ValueFactory2.FollowReferenceChain(args[1], context);
                if (result.IsFault())
                {
                    return result;
                }
                AreaToken area = ((ReferenceOperand2)result).GetArea();
                row = area.GetFirstRow();
                column = area.GetFirstColumn();
                if (area.GetSheetRef() != null)
                {
                    CellRef sheetRef = area.GetSheetRef();
                    Workbook3 sheets = context.Workbook.Worksheets;
                    if (sheetRef.WorkbookIndex != sheets.GetIndex())
                    {
                        return ErrorValue.NotAvailable;
                    }
                    if (sheetRef.FirstSheet < sheets.Count)
                    {
                        cells = sheets[(int)sheetRef.FirstSheet].GetCells();
                    }
                    else
                    {
                        return ErrorValue.InvalidReference;
                    }
                }
            }
            if (cells == null)
            {
                cells = context.CurrentSheet.GetCells();
            }
            if (infoType == StringPool.Lookup(-187794973))
            {
                // Math.Round rounds halves to even, so a width of 8.5 gives 8.
                return new NumberValue(Math.Round(cells.GetColumnWidth(column)));
            }
            if (infoType == StringPool.Lookup(-187794953))
            {
                return new SortKey(CellFormatHelper.GetCellTypeName(cells, row, column, context));
            }
            if (infoType == StringPool.Lookup(-187745305))
            {
                return new NumberValue(CellFormatHelper.GetNumberFlag(cells, row, column, context));
            }
            if (infoType == StringPool.Lookup(-187794990))
            {
                return new NumberValue(CellFormatHelper.GetNegativeParensFlag(cells, row, column, context));
            }
            if (infoType == StringPool.Lookup(-187795188))
            {
                return new NumberValue(CellFormatHelper.GetBooleanFlag(cells, row, column, context));
            }
            if (infoType == StringPool.Lookup(-187794950))
            {
                return new SortKey(CellFormatHelper.GetHorizontalAlignment(cells, row, column, context));
            }
            if (infoType == StringPool.Lookup(-187705335))
            {
                // A null from ResolveCellValue, as for an empty cell, is reported as 0.
                Cell2 contents = ValueFactory2.ResolveCellValue(cells, row, column, true, context);
                if (contents == null)
                {
                    return NumberValue.Zero;
                }
                return contents;
            }
            if (infoType == StringPool.Lookup(-187794999))
            {
                return new SortKey(CellFormatHelper.GetCellKindName(cells, row, column, context));
            }
        }
        // Fallback for any other request: a non-reference second argument is returned, an
        // unavailable workbook gives NotAvailable, and otherwise the result is InvalidValue.
        if (args.Length > 1)
        {
            result = ValueFactory2.FollowReferenceChain(args[1], context);
            if (result.DataType() != ValueKind4.Reference)
            {
                return result;
            }
            AreaToken area = ((ReferenceOperand2)result).GetArea();
            if (area.GetSheetRef() != null && !context.Workbook.IsAvailable((int)area.GetSheetRef().WorkbookIndex))
            {
                return ErrorValue.NotAvailable;
            }
        }
        return ErrorValue.InvalidValue;
    }

    /// <summary>
    /// Chooses between branch arguments by a condition without evaluating the branches; the chosen
    /// argument itself is returned for the caller to resolve. A one-argument call returns the
    /// condition as a BoolValue, and a false condition with no third argument returns False.
    /// </summary>
    internal static Cell2 EvaluateConditional(Cell2[] args, EvalContext context)
    {
        Cell2 condition = args[0];
        // For a non-vector condition, each supplied branch is linked to the condition through
        // LinkCellDependency before the condition is resolved.
        if (!condition.IsVector() && args.Length > 1)
        {
            ValueFactory2.LinkCellDependency(condition, args[1]);
            if (args.Length > 2)
            {
                ValueFactory2.LinkCellDependency(condition, args[2]);
            }
        }
        condition = condition.Resolve(context);
        if (condition.IsFault())
        {
            return condition;
        }
        // MatchKeyword turns the resolved condition into a BoolValue, and a null result is
        // InvalidValue.
        BoolValue test = condition.MatchKeyword(context);
        if (test == null)
        {
            return ErrorValue.InvalidValue;
        }
        if (args.Length < 2)
        {
            return test;
        }
        if (test.IsTrue())
        {
            return args[1];
        }
        if (args.Length > 2)
        {
            return args[2];
        }
        return BoolValue.False;
    }

    /// <summary>
    /// Splits text into a one-row array by column delimiters. When row delimiters yield more than
    /// one row, it builds a ragged two-dimensional table instead, with padding from the sixth
    /// argument (default NotAvailable). Errors from the match-mode argument and an omitted column
    /// delimiter are held in pendingError while the delimiter arguments are still resolved, so an
    /// error inside the delimiters is returned first.
    /// </summary>
    internal static Cell2 EvaluateTextSplit(Cell2[] args, EvalContext context)
    {
        Cell2 value = args[0].Resolve(context);
        if (value.IsFault())
        {
            return value;
        }
        SortKey textValue = value.Normalize(context);
        if (textValue == null)
        {
            return ErrorValue.InvalidValue;
        }
        string text = textValue.Text();
        bool ignoreCase = false;
        Cell2 pendingError = null;
        if (args.Length > 4)
        {
            value = args[4].Resolve(context);
            if (value.IsFault())
            {
                pendingError = value;
            }
            else
            {
                // Match mode is read as a number: 1 folds case, 0 keeps it, and anything else
                // becomes a pending InvalidValue.
                NumberValue matchMode = value.Resolve(context, ArgFlags.All);
                if (matchMode == null)
                {
                    pendingError = ErrorValue.InvalidValue;
                }
                else
                {
                    int mode = matchMode.ToInt();
                    if (mode == 1)
                    {
                        ignoreCase = true;
                    }
                    else if (mode != 0)
                    {
                        pendingError = ErrorValue.InvalidValue;
                    }
                }
            }
        }
        value = args[1];
        if (value.IsOmitted())
        {
            pendingError = ErrorValue.InvalidValue;
        }
        // The column delimiter argument is read as an array so several delimiters can be given. An
        // error cursor returns its first value.
        ICursor cursor = value.Lookup(context, CellFlags.Array);
        if (cursor.Context() == ValueKind4.Error)
        {
            return cursor.GetValue(0, 0);
        }
        string[] columnDelimiters = new string[cursor.CellCount()];
        // CollectDelimiters fills columnDelimiters and returns how many distinct nonempty
        // delimiters it stored. While an error is pending it stores none and only looks for
        // errors.
        value = CollectDelimiters(cursor, columnDelimiters, ignoreCase, pendingError != null, context);
        if (value.IsFault())
        {
            return value;
        }
        int columnDelimiterCount = ((NumberValue)value).ToInt();
        bool ignoreEmpty = false;
        Cell2 padding = ErrorValue.NotAvailable;
        if (args.Length > 2)
        {
            value = args[2];
            string[] rowDelimiters = null;
            int rowDelimiterCount = 0;
            if (!value.IsOmitted())
            {
                cursor = value.Lookup(context, CellFlags.Array);
                if (cursor.Context() == ValueKind4.Error)
                {
                    return cursor.GetValue(0, 0);
                }
                rowDelimiters = new string[cursor.CellCount()];
                value = CollectDelimiters(cursor, rowDelimiters, ignoreCase, pendingError != null, context);
                if (value.IsFault())
                {
                    return value;
                }
                rowDelimiterCount = ((NumberValue)value).ToInt();
            }
            if (args.Length > 3)
            {
                value = args[3].Resolve(context);
                if (value.IsFault())
                {
                    return value;
                }
                // The ignore-empty argument must convert to a boolean. A pending error is returned
                // only after that check, and the padding comes from the sixth argument only when
                // the fourth is supplied.
                BoolValue ignoreFlag = value.MatchKeyword(context);
                if (ignoreFlag == null)
                {
                    return ErrorValue.InvalidValue;
                }
                if (pendingError != null)
                {
                    return pendingError;
                }
                if (ignoreFlag.IsTrue())
                {
                    ignoreEmpty = true;
                }
                if (args.Length > 5)
                {
                    padding = args[5];
                }
            }
            if (rowDelimiterCount > 0)
            {
                // The text is split into rows first, then each row by the column delimiters, and
                // the widest row sets the table width. The padding is passed to ArrayResult with
                // the table. A row split that yields one row falls through to the one-row split
                // below. Example: 'a,b;c' with ',' and ';' gives rows 'a,b' and 'c', and a 2-row
                // table of width 2.
                string[] rows = SplitText(text, rowDelimiters, rowDelimiterCount, ignoreCase, ignoreEmpty);
                if (rows.Length > 1)
                {
                    int maxColumns = 0;
                    Cell2[][] table = new Cell2[rows.Length][];
                    for (int i = rows.Length - 1; i > -1; i--)
                    {
                        string[] parts = SplitText(rows[i], columnDelimiters, columnDelimiterCount, ignoreCase, ignoreEmpty);
                        Cell2[] rowCells = new Cell2[parts.Length];
                        table[i] = rowCells;
                        for (int j = rowCells.Length - 1; j > -1; j--)
                        {
                            rowCells[j] = new SortKey(parts[j]);
                        }
                        if (parts.Length > maxColumns)
                        {
                            maxColumns = parts.Length;
                        }
                    }
                    return new ArrayResult((IReaderSource)new JaggedSource(table), 0, rows.Length, 0, maxColumns, padding);
                }
            }
        }
        string[] columns = SplitText(text, columnDelimiters, columnDelimiterCount, ignoreCase, ignoreEmpty);
        Cell2[] cells = new Cell2[columns.Length];
        for (int i = cells.Length - 1; i > -1; i--)
        {
            cells[i] = new SortKey(columns[i]);
        }
        // The one-row result wraps an ArrayValue in an Alternation with one column per piece, and
        // the padding is passed along.
        return new Alternation((IValueArray)new ArrayValue(cells), false, 0, columns.Length, 0, 1, padding);
    }

    /// <summary>
    /// Splits text at every match of any of the first count delimiters. Matching uses an
    /// upper-cased copy when ignoreCase is set, so the delimiters must already be upper-cased as
    /// AddDelimiter stores them, but pieces are cut from the original text. Consecutive delimiters,
    /// or a delimiter at either end, give empty pieces unless ignoreEmpty is set. Text with no
    /// match comes back as a single piece.
    /// </summary>
    private static string[] SplitText(string text, string[] delimiters, int count, bool ignoreCase, bool ignoreEmpty)
    {
        string searchText = ignoreCase ? text.ToUpper() : text;
        // Path for a single delimiter. Example: 'a,,b,' with ',' gives 'a', '', 'b', '' and, with
        // ignoreEmpty, 'a', 'b'.
        if (count == 1)
        {
            string delimiter = delimiters[0];
            int position = searchText.IndexOf(delimiter);
            if (position < 0)
            {
                return new string[1] { text };
            }
            ArrayList parts = new ArrayList(Math.Min(text.Length - delimiter.Length, 8));
            if (position > 0 || !ignoreEmpty)
            {
                parts.Add(text.Substring(0, position));
            }
            while (true)
            {
                // position jumps past the current delimiter. Landing exactly on the end means the
                // text ended with a delimiter, which adds a trailing empty piece unless
                // ignoreEmpty is set.
                position += delimiter.Length;
                if (position == text.Length)
                {
                    if (!ignoreEmpty)
                    {
                        parts.Add(string.Empty);
                    }
                    break;
                }
                int next = searchText.IndexOf(delimiter, position);
                if (next < 0)
                {
                    parts.Add(text.Substring(position));
                    break;
                }
                if (next == position)
                {
                    if (!ignoreEmpty)
                    {
                        parts.Add(string.Empty);
                    }
                }
                else
                {
                    parts.Add(text.Substring(position, next - position));
                }
                position = next;
            }
            string[] single = new string[parts.Count];
            CollectionFactory2.CopyTo(parts, single);
            return single;
        }
        // Path for several delimiters. positions caches each delimiter's next match and holds -1
        // once a delimiter has no further match. Each round emits the piece before the nearest
        // match, moves past it, and refreshes only the cached positions now lying before start.
        ArrayList pieces = new ArrayList(Math.Min(text.Length, 8));
        int[] positions = new int[count];
        int nearest = text.Length;
        int nearestIndex = -1;
        for (int i = count - 1; i > -1; i--)
        {
            int found = searchText.IndexOf(delimiters[i]);
            positions[i] = found;
            if (found > -1 && found < nearest)
            {
                nearestIndex = i;
                nearest = found;
            }
        }
        if (nearestIndex < 0)
        {
            return new string[1] { text };
        }
        // Example: 'a;b,c' with ';' and ',' finds ';' at 1 and emits 'a', then ',' at 3 and emits
        // 'b'; the loop then ends and 'c' is added as the tail.
        int start = 0;
        bool reachedEnd = false;
        do
        {
            if (nearest == start)
            {
                if (!ignoreEmpty)
                {
                    pieces.Add(string.Empty);
                }
            }
            else
            {
                pieces.Add(text.Substring(start, nearest - start));
            }
            start = nearest + delimiters[nearestIndex].Length;
            if (start == text.Length)
            {
                if (!ignoreEmpty)
                {
                    pieces.Add(string.Empty);
                }
                reachedEnd = true;
                break;
            }
            // Only the delimiter just used is searched again at once. If it has no further match,
            // nearest resets to the text end and nearestIndex to -1 until the scan below finds
            // another.
            nearest = searchText.IndexOf(delimiters[nearestIndex], start);
            positions[nearestIndex] = nearest;
            if (nearest < 0)
            {
                nearest = text.Length;
                nearestIndex = -1;
            }
            // Cached matches behind start, such as one inside the delimiter just consumed, are
            // searched again from start. Exhausted delimiters are skipped.
            for (int i = count - 1; i > -1; i--)
            {
                int found = positions[i];
                if (found < 0)
                {
                    continue;
                }
                if (found < start)
                {
                    found = searchText.IndexOf(delimiters[i], start);
                    positions[i] = found;
                    if (found > -1 && found < nearest)
                    {
                        nearestIndex = i;
                        nearest = found;
                    }
                }
                else if (found < nearest)
                {
                    nearestIndex = i;
                    nearest = found;
                }
            }
        }
        while (nearestIndex >= 0);
        // The tail after the last delimiter is added unless the text ended exactly on a delimiter,
        // in which case the trailing empty piece, if kept, was already added.
        if (!reachedEnd)
        {
            pieces.Add(text.Substring(start));
        }
        string[] result = new string[pieces.Count];
        CollectionFactory2.CopyTo(pieces, result);
        return result;
    }

    /// <summary>
    /// Walks the cursor and offers each value to AddDelimiter at the next free slot, counting those
    /// accepted. expected follows CurrentIndex while it rises by one from 0. At the first gap, and
    /// at the end when no gap was seen and fewer indexes than slots were visited, the value from
    /// cursor.MinValue() is offered once as well. With skip set, the index passed is -1, so values
    /// are only checked for errors and the count stays 0.
    /// </summary>
    private static Cell2 CollectDelimiters(ICursor cursor, string[] delimiters, bool ignoreCase, bool skip, EvalContext context)
    {
        int count = 0;
        cursor.Reset();
        int expected = 0;
        while (cursor.MoveNext())
        {
            Cell2 added = AddDelimiter(cursor.Current(), delimiters, ignoreCase, skip ? (-1) : count, context);
            if (added.IsFault())
            {
                return added;
            }
            if (((BoolValue)added).IsTrue())
            {
                count++;
            }
            if (expected > -1)
            {
                if (cursor.CurrentIndex() != expected)
                {
                    added = AddDelimiter(cursor.MinValue(), delimiters, ignoreCase, skip ? (-1) : count, context);
                    if (added.IsFault())
                    {
                        return added;
                    }
                    if (((BoolValue)added).IsTrue())
                    {
                        count++;
                    }
                    expected = -1;
                }
                else
                {
                    expected++;
                }
            }
        }
        if (expected > -1 && expected < delimiters.Length)
        {
            Cell2 added = AddDelimiter(cursor.MinValue(), delimiters, ignoreCase, skip ? (-1) : count, context);
            if (added.IsFault())
            {
                return added;
            }
            if (((BoolValue)added).IsTrue())
            {
                count++;
            }
        }
        return new NumberValue(count);
    }

    /// <summary>
    /// Resolves one candidate delimiter and returns an error as it is. A negative index returns
    /// False after that check. Otherwise empty text is InvalidValue, and the text is upper-cased
    /// when ignoreCase is set. It is stored at delimiters[index] with True unless an equal string
    /// already sits in the earlier slots, which gives False. Example: ',', ';', ',' stores two
    /// delimiters.
    /// </summary>
    private static Cell2 AddDelimiter(Cell2 value, string[] delimiters, bool ignoreCase, int index, EvalContext context)
    {
        value = value.Resolve(context);
        if (value.IsFault())
        {
            return value;
        }
        if (index < 0)
        {
            return BoolValue.False;
        }
        SortKey textValue = value.Normalize(context);
        if (textValue == null || textValue.IsEmpty())
        {
            return ErrorValue.InvalidValue;
        }
        string delimiter = textValue.Text();
        if (ignoreCase)
        {
            delimiter = delimiter.ToUpper();
        }
        if (index > 0)
        {
            for (int i = index - 1; i > -1; i--)
            {
                if (delimiters[i] == delimiter)
                {
                    return BoolValue.False;
                }
            }
        }
        delimiters[index] = delimiter;
        return BoolValue.True;
    }

    /// <summary>
    /// Parses text into a number using chosen decimal and group separators, taken from the second
    /// and third arguments or from the workbook's number format. The group separators are stripped.
    /// The text is tried as a number first, then as a date or time, which becomes a serial value.
    /// </summary>
    internal static Cell2 EvaluateNumberText(Cell2[] args, EvalContext context)
    {
        string[] texts = new string[Math.Min(args.Length, 3)];
        ErrorValue error = ValueFactory2.FillStringArgs(args, context, 0, texts);
        if (error != null)
        {
            return error;
        }
        Condition settings = context.Workbook.Settings;
        char decimalSeparator;
        char groupSeparator;
        if (texts.Length > 1)
        {
            string separator = texts[1];
            if (string.IsNullOrEmpty(separator))
            {
                return ErrorValue.InvalidValue;
            }
            // Only the first character of each separator argument is used. A space as the decimal
            // separator means the workbook's own decimal separator.
            decimalSeparator = separator[0];
            if (decimalSeparator == ' ')
            {
                decimalSeparator = settings.GetNumberFormat().DecimalSeparator();
            }
            if (texts.Length > 2)
            {
                separator = texts[2];
                if (string.IsNullOrEmpty(separator))
                {
                    return ErrorValue.InvalidValue;
                }
                groupSeparator = separator[0];
            }
            else if (decimalSeparator == settings.GetNumberFormat().GroupSeparator())
            {
                groupSeparator = settings.GetNumberFormat().DecimalSeparator();
            }
            else
            {
                groupSeparator = settings.GetNumberFormat().GroupSeparator();
            }
        }
        else
        {
            decimalSeparator = settings.GetNumberFormat().DecimalSeparator();
            groupSeparator = settings.GetNumberFormat().GroupSeparator();
        }
        // One pooled string is removed from the text before the separators are handled.
        string text = texts[0].Replace(StringPool.Lookup(-187746057), string.Empty);
        // A group separator after the first decimal separator is InvalidValue; otherwise every
        // group separator is removed. Example: '1,234.5' with '.' and ',' becomes '1234.5', and
        // '1.5,2' fails. A space as group separator skips this step.
        if (groupSeparator != ' ')
        {
            int decimalPosition = text.IndexOf(decimalSeparator);
            if (decimalPosition > -1 && text.IndexOf(groupSeparator) > decimalPosition)
            {
                return ErrorValue.InvalidValue;
            }
            text = text.Replace(groupSeparator.ToString(), string.Empty);
        }
        // Text that is empty after stripping parses as 0.
        if (string.IsNullOrEmpty(text))
        {
            return NumberValue.Zero;
        }
        ParseOptions options = new ParseOptions();
        options.Configure(settings.GetCulture());
        options.SetLenient(true);
        options.Configure((CultureFormatter)null);
        // A DateTimeFormatParser carrying the chosen separators is built only when the decimal
        // separator differs from the workbook's. Otherwise the workbook's own format is used.
        DateTimeFormatParser format = (decimalSeparator != settings.GetNumberFormat().DecimalSeparator()) ? new DateTimeFormatParser(settings.GetNumberFormat(), decimalSeparator, groupSeparator) : settings.GetNumberFormat();
        object parsed = new NumberParser(options, format).GetProperty(text);
        if (parsed != null)
        {
            return ValueFactory2.CreateDoubleValue((double)parsed);
        }
        // The date or time attempt uses the same options and format. Its result is rejected when
        // the default style HasFlag for both date parts and time parts.
        parsed = new SubstitutionTable(options, format).GetProperty(text);
        if (parsed != null)
        {
            StyleRecord style = settings.GetStyles().GetDefault();
            if (style.HasFlag(DateFlags.DateParts) && style.HasFlag(DateFlags.TimeParts))
            {
                return ErrorValue.InvalidValue;
            }
            return ValueFactory2.CreateDoubleValue(context.ToSerial((DateTime)parsed));
        }
        return ErrorValue.InvalidValue;
    }

    /// <summary>
    /// Builds an arithmetic sequence array from up to four numbers, each defaulting to 1: rows,
    /// columns, start and step. Values run row by row, so cell (r, c) holds start + (r * columns +
    /// c) * step. Example: 2 rows, 3 columns, start 1 and step 1 give 1 2 3 / 4 5 6. A 1-by-1
    /// request returns the start value itself.
    /// </summary>
    internal static Cell2 EvaluateRandomArray(Cell2[] args, EvalContext context)
    {
        double[] values = new double[4];
        ArrayHelper.Fill(values, 0, values.Length, 1.0);
        ErrorValue error = ValueFactory2.FillDoubleRange(args, context, 0, values, 0, Math.Min(args.Length, values.Length), ArgFlags.All);
        if (error != null)
        {
            return error;
        }
        int rows = (int)values[0];
        if (rows < 1)
        {
            return ErrorValue.InvalidValue;
        }
        int columns = (int)values[1];
        if (columns < 1)
        {
            return ErrorValue.InvalidValue;
        }
        double start = values[2];
        double step = values[3];
        FunctionEvaluator evaluator = new FunctionEvaluator();
        // A single row or column uses ScalarStepSequence, with vertical true for a column; other
        // shapes use ArithmeticSequence.
        if (rows == 1)
        {
            if (columns == 1)
            {
                return new NumberValue(start);
            }
            return new GridMatrixView(evaluator.CreateSequence(columns, false, start, step, context));
        }
        if (columns == 1)
        {
            return new GridMatrixView(evaluator.CreateSequence(rows, true, start, step, context));
        }
        return new GridMatrixView(evaluator.CreateSequence(rows, columns, start, step, context));
    }

    /// <summary>
    /// Fills a rows-by-columns array with random values from DateConverter3.SharedRandom. The five
    /// numbers are rows, columns, minimum, maximum and a whole-number flag, defaulting to 1, 1, 0,
    /// 1 and 0. A 1-by-1 request returns a single NumberValue, and a range of equal bounds returns
    /// the constant through SliceReference.
    /// </summary>
    internal static Cell2 EvaluateRandomBetween(Cell2[] args, EvalContext context)
    {
        double[] values = new double[5] { 1.0, 1.0, 0.0, 1.0, 0.0 };
        ErrorValue error = ValueFactory2.FillDoubleRange(args, context, 0, values, 0, Math.Min(args.Length, values.Length), ArgFlags.All);
        if (error != null)
        {
            return error;
        }
        int rows = (int)values[0];
        if (rows < 1)
        {
            return ErrorValue.InvalidValue;
        }
        int columns = (int)values[1];
        if (columns < 1)
        {
            return ErrorValue.InvalidValue;
        }
        // When NumericText.IsNormalDouble reports false for the fifth value, the integer path
        // runs. Both bounds must already be whole numbers, and the maximum may not be below the
        // minimum.
        if (!NumericText.IsNormalDouble(values[4]))
        {
            int minimum = (int)values[2];
            if (minimum != values[2])
            {
                return ErrorValue.InvalidValue;
            }
            int maximum = (int)values[3];
            if (maximum < minimum || maximum != values[3])
            {
                return ErrorValue.InvalidValue;
            }
            if (minimum == maximum)
            {
                if (rows == 1 && columns == 1)
                {
                    return new NumberValue(minimum);
                }
                return new SliceReference(new NumberValue(minimum), rows, columns);
            }
            // Random.Next excludes its upper bound, so the maximum is raised by one to include it.
            // Example: bounds 1 and 6 call Next(1, 7), which yields 1 to 6.
            maximum++;
            if (rows == 1)
            {
                if (columns == 1)
                {
                    return new NumberValue(DateConverter3.SharedRandom.Next(minimum, maximum));
                }
                FunctionEvaluator rowEvaluator = new FunctionEvaluator();
                return new GridMatrixView(rowEvaluator.CreateRandomInts(columns, false, minimum, maximum, context));
            }
            FunctionEvaluator integerEvaluator = new FunctionEvaluator();
            if (columns == 1)
            {
                return new GridMatrixView(integerEvaluator.CreateRandomInts(rows, true, minimum, maximum, context));
            }
            return new GridMatrixView(integerEvaluator.CreateRandomInts(rows, columns, minimum, maximum, context));
        }
        // On the real path the range must not be negative, and when IsNormalDouble reports true
        // for it, every cell holds the minimum. Each value is minimum + NextDouble() * range, and
        // NextDouble lies in [0, 1).
        double lower = values[2];
        double range = values[3] - lower;
        if (range < 0.0)
        {
            return ErrorValue.InvalidValue;
        }
        if (NumericText.IsNormalDouble(range))
        {
            if (rows == 1 && columns == 1)
            {
                return new NumberValue(lower);
            }
            return new SliceReference(new NumberValue(lower), rows, columns);
        }
        if (rows == 1)
        {
            if (columns == 1)
            {
                return new NumberValue(lower + DateConverter3.SharedRandom.NextDouble() * range);
            }
            FunctionEvaluator rowEvaluator = new FunctionEvaluator();
            return new GridMatrixView(rowEvaluator.CreateRandomReals(columns, false, lower, values[3], context));
        }
        FunctionEvaluator realEvaluator = new FunctionEvaluator();
        if (columns == 1)
        {
            return new GridMatrixView(realEvaluator.CreateRandomReals(rows, true, lower, values[3], context));
        }
        return new GridMatrixView(realEvaluator.CreateRandomReals(rows, columns, lower, values[3], context));
    }

    /// <summary>
    /// Applies a places count to converted digits. Fewer than 10 digits are padded on the left with
    /// '0' up to places, or give NumberInvalid when they already exceed places. Exactly 10 digits
    /// are returned unchanged, and more than 10 keep the last 10. Example: '101' with 5 places
    /// gives '00101' and fails with 2 places.
    /// </summary>
    private static Cell2 PadDigits(string digits, int places)
    {
        if (digits.Length < 10)
        {
            if (digits.Length > places)
            {
                return ErrorValue.NumberInvalid;
            }
            digits = digits.PadLeft(places, '0');
        }
        else if (digits.Length > 10)
        {
            digits = digits.Substring(digits.Length - 10, 10);
        }
        return new SortKey(digits);
    }

    /// <summary>
    /// Converts digits between bases through BitStringCodec.ConvertBase. Without a places array,
    /// the result is only cut to its last 10 characters. With one, places must be 1 to 10 after
    /// truncation, and PadDigits applies it.
    /// </summary>
    private static Cell2 ConvertDigits(string digits, int fromBase, int toBase, double[] places)
    {
        if (places == null)
        {
            string converted = BitStringCodec.ConvertBase(digits, fromBase, toBase);
            if (converted.Length > 10)
            {
                converted = converted.Substring(converted.Length - 10, 10);
            }
            return new SortKey(converted);
        }
        if (places[0] < 1.0 || places[0] >= 11.0)
        {
            return ErrorValue.NumberInvalid;
        }
        return PadDigits(BitStringCodec.ConvertBase(digits, fromBase, toBase), (int)places[0]);
    }

    /// <summary>
    /// Formats the absolute value with a pooled number format. It wraps the text in a pooled prefix
    /// and suffix when the input was negative and the value is still above 0 after rounding.
    /// Positive decimals append that many '0' characters to a pooled format; zero or negative
    /// decimals use a second pooled format, and negative ones first round to a power of ten.
    /// </summary>
    private static string FormatCurrency(double value, int decimals, EvalContext context)
    {
        bool negative = false;
        if (value < 0.0)
        {
            negative = true;
            value = Math.Abs(value);
        }
        string format;
        if (decimals > 0)
        {
            format = StringPool.Lookup(-187795017) + new string('0', decimals);
        }
        else
        {
            if (decimals < 0)
            {
                // Rounds half up to a multiple of 10^-decimals. Example: 1234 with -2 gives
                // (int)(12.34 + 0.5) * 100 = 1200, while -40 with -2 becomes 0 and so is not
                // wrapped as negative.
                value = (int)(value / Math.Pow(10.0, -decimals) + 0.5) * Math.Pow(10.0, -decimals);
            }
            format = StringPool.Lookup(-187795067);
        }
        string text = context.Workbook.FormatNumber(format, TypeCode.Double, value).GetText();
        if (negative && value > 0.0)
        {
            return StringPool.Lookup(-187749581) + text + StringPool.Lookup(-187749573);
        }
        return text;
    }

    private static string FormatFixed(double value, int decimals, bool noCommas, EvalContext context)
    {
        string format;
        // The base format is one of two pooled strings chosen by noCommas. Positive decimals add a
        // pooled separator and that many zeros.
        if (noCommas)
        {
            format = StringPool.Lookup(-187721598);
        }
        else
        {
            format = StringPool.Lookup(-187824796);
        }
        if (decimals > 0)
        {
            format = format + StringPool.Lookup(-187749589) + new string('0', decimals);
        }
        else if (decimals < 0)
        {
            // factor is 10^decimals, which is below 1 here. Example: 1234.5 with -2 gives
            // Math.Truncate(12.345 + 0.5) / 0.01 = 1200, and -1250 gives -1300 because negatives subtract
            // 0.5.
            double factor = Math.Pow(10.0, decimals);
            if (value > 0.0)
            {
                value = Math.Truncate(value * factor + 0.5) / factor;
            }
            else
            {
                // Adding 0.0 turns a negative-zero result into positive zero.
                value = Math.Truncate(value * factor - 0.5) / factor + 0.0;
            }
        }
        return context.Workbook.FormatNumber(format, TypeCode.Double, value).GetText();
    }

    /// <summary>
    /// Maps a height or width argument to the signed extent EvaluateOffset uses, where a result at
    /// or below 0 extends backward. Values from 1 up are truncated; (0, 1) gives -2; (-1, 0] gives
    /// 2; (-2, -1] gives 1; -2 and below are truncated. Example: 2.7 gives 2, 0.5 gives -2, -0.5
    /// gives 2, -1.5 gives 1 and -3.2 gives -3.
    /// </summary>
    private static int NormalizeExtent(double value)
    {
        if (value >= 1.0)
        {
            return (int)value;
        }
        if (value > 0.0)
        {
            return -2;
        }
        if (value > -1.0)
        {
            return 2;
        }
        if (value > -2.0)
        {
            return 1;
        }
        return (int)value;
    }

    /// <summary>
    /// The overloads differ in their second parameter: an int column count builds a two-dimensional
    /// cursor, and a bool builds a single row or column, with true for a column.
    /// </summary>
    private ICursor CreateSequence(int rows, int columns, double start, double step, EvalContext context)
    {
        return new ArithmeticSequence(rows, columns, start, step);
    }

    private ICursor CreateSequence(int count, bool vertical, double start, double step, EvalContext context)
    {
        return new ScalarStepSequence(count, vertical, start, step);
    }

    /// <summary>
    /// Both random factories hand the cursor DateConverter3.SharedRandom, so every generated array
    /// draws from one generator.
    /// </summary>
    private ICursor CreateRandomReals(int rows, int columns, double minimum, double maximum, EvalContext context)
    {
        return new RandomRealSequence(rows, columns, DateConverter3.SharedRandom, minimum, maximum);
    }

    private ICursor CreateRandomReals(int count, bool vertical, double minimum, double maximum, EvalContext context)
    {
        return new RandomRealRange(count, vertical, DateConverter3.SharedRandom, minimum, maximum);
    }

    private ICursor CreateRandomInts(int rows, int columns, int minimum, int maximum, EvalContext context)
    {
        return new RandomIntSequence(rows, columns, DateConverter3.SharedRandom, minimum, maximum);
    }

    private ICursor CreateRandomInts(int count, bool vertical, int minimum, int maximum, EvalContext context)
    {
        return new RandomIntRange(count, vertical, DateConverter3.SharedRandom, minimum, maximum);
    }

    /// <summary>
    /// Base of the one-dimensional random cursors. Count and orientation go to RangeCursor, and
    /// each subclass produces values through NextValue from the shared random field.
    /// </summary>
    private abstract class RandomArrayBase : RangeCursor
    {
        protected readonly Random random;

        protected abstract double NextValue();

        protected RandomArrayBase(int count, bool vertical, Random random)
            : base(count, vertical)
        {
            this.random = random;
        }
    }

    /// <summary>
    /// Two-dimensional cursor whose values are computed rather than stored: the cell at (row,
    /// column) is origin + (row * Columns + column) * increment, filled row by row. The slicing
    /// overrides build ScalarStepSequence or ScalarTensorWrapper views from the same formula, so no
    /// values are materialized.
    /// </summary>
    private sealed class ArithmeticSequence : GridCursor2
    {
        protected readonly double origin;

        protected readonly double increment;

        internal ArithmeticSequence(int rows, int columns, double origin, double increment)
            : base(rows, columns)
        {
            this.origin = origin;
            this.increment = increment;
        }

        public override ICursor Transpose()
        {
            return new ArithmeticSequence(Rows, Columns, origin, increment);
        }

        public override ICursor Slice(EvalContext context)
        {
            return new ArithmeticSequence(Rows, Columns, origin, increment);
        }

        public override ValueKind4 Context()
        {
            return ValueKind4.Function;
        }

        public override Cell2 GetValue(int row, int column)
        {
            // Example: with origin 10, increment 2 and 3 columns, cell (1, 2) is 10 + (1 * 3 + 2)
            // * 2 = 20.
            return new NumberValue(origin + (row * Columns + column) * increment);
        }

        public override Cell2 Evaluate(int index)
        {
            return new NumberValue(origin + (double)CurrentIndex() * increment);
        }

        public override Cell2 Current()
        {
            return new NumberValue(origin + (CurrentRow2 * Columns + CurrentColumn2) * increment);
        }

        /// <summary>
        /// Column(index) returns this for a single-row grid and a scalar for a single-column grid.
        /// Otherwise it returns a horizontal run of Columns values starting at linear position
        /// index * Columns, with the same increment. Example: origin 0, increment 1, 3 columns and
        /// index 1 give 3, 4, 5.
        /// </summary>
        public override ICursor Column(int index)
        {
            if (Rows == 1)
            {
                return this;
            }
            if (Columns == 1)
            {
                return new ScalarTensorWrapper((Cell2)new NumberValue(origin + index * increment));
            }
            return new ScalarStepSequence(Columns, false, origin + index * Columns * increment, increment);
        }

        /// <summary>
        /// Takes count values from row row, starting at startColumn. The whole of a single-row grid
        /// returns this, and a count of 1 returns a scalar.
        /// </summary>
        public override ICursor SliceWithRange(int row, int startColumn, int count, ValueKind4 kind)
        {
            if (Rows == 1 && startColumn == 0 && count == Columns)
            {
                return this;
            }
            if (count == 1)
            {
                return new ScalarTensorWrapper((Cell2)new NumberValue(origin + (row * Columns + startColumn) * increment));
            }
            return new ScalarStepSequence(count, false, origin + (row * Columns + startColumn) * increment, increment);
        }

        /// <summary>
        /// GetRow(index) returns this for a single-column grid and a scalar for a single-row grid.
        /// Otherwise it returns a vertical run of Rows values starting at linear position index and
        /// stepping by Columns * increment. Example: origin 0, increment 1, 3 rows, 3 columns and
        /// index 1 give 1, 4, 7.
        /// </summary>
        public override ICursor GetRow(int index)
        {
            if (Columns == 1)
            {
                return this;
            }
            if (Rows == 1)
            {
                return new ScalarTensorWrapper((Cell2)new NumberValue(origin + index * increment));
            }
            return new ScalarStepSequence(Rows, true, origin + index * increment, Columns * increment);
        }

        /// <summary>
        /// The vertical counterpart of SliceWithRange: count values down column column from
        /// startRow, each one row (Columns * increment) apart.
        /// </summary>
        public override ICursor ClipRange(int column, int startRow, int count, ValueKind4 kind)
        {
            if (Columns == 1 && startRow == 0 && count == Rows)
            {
                return this;
            }
            if (count == 1)
            {
                return new ScalarTensorWrapper((Cell2)new NumberValue(origin + (startRow * Columns + column) * increment));
            }
            return new ScalarStepSequence(count, true, origin + (startRow * Columns + column) * increment, Columns * increment);
        }

        /// <summary>
        /// Writes all Rows * Columns values row by row into values, which must be at least that
        /// long, and returns the count as a NumberValue. Each value is reached by repeated addition
        /// rather than by the multiplication formula.
        /// </summary>
        public override Cell2 ConvertFromArray(double[] values, EvalContext context, CopyOptions options)
        {
            double value = origin;
            int count = Rows * Columns;
            for (int i = 0; i < count; i++)
            {
                values[i] = value;
                value += increment;
            }
            return new NumberValue(count);
        }

        /// <summary>
        /// Writes the same row-by-row values into values[row][column]. Each row array must hold
        /// Columns entries, and a null return means success.
        /// </summary>
        public override ErrorValue ConvertFromMatrix(double[][] values, EvalContext context, CopyOptions options)
        {
            double value = origin;
            for (int row = 0; row < Rows; row++)
            {
                double[] rowValues = values[row];
                for (int column = 0; column < Columns; column++)
                {
                    rowValues[column] = value;
                    value += increment;
                }
            }
            return null;
        }
    }

    private sealed class RandomIntRange : RandomArrayBase
    {
        private readonly int minimum;

        private readonly int maximum;

        internal RandomIntRange(int count, bool vertical, Random random, int minimum, int maximum)
            : base(count, vertical, random)
        {
            this.minimum = minimum;
            this.maximum = maximum;
        }

        /// <summary>
        /// maximum is exclusive for Random.Next; EvaluateRandomBetween has already added one to the
        /// requested maximum.
        /// </summary>
        protected override double NextValue()
        {
            return random.Next(minimum, maximum);
        }
    }

    private sealed class RandomRealRange : RandomArrayBase
    {
        private readonly double minimum;

        private readonly double range;

        /// <summary>
        /// The range is stored instead of the maximum, so NextValue gives minimum + NextDouble() *
        /// range.
        /// </summary>
        internal RandomRealRange(int count, bool vertical, Random random, double minimum, double maximum)
            : base(count, vertical, random)
        {
            this.minimum = minimum;
            range = maximum - minimum;
        }

        protected override double NextValue()
        {
            return minimum + random.NextDouble() * range;
        }
    }

    private sealed class RandomRealSequence : RandomSequenceBase
    {
        private readonly double minimum;

        private readonly double range;

        internal RandomRealSequence(int rows, int columns, Random random, double minimum, double maximum)
            : base(rows, columns, random)
        {
            this.minimum = minimum;
            range = maximum - minimum;
        }

        protected override double NextRandomValue()
        {
            return minimum + random.NextDouble() * range;
        }

        /// <summary>
        /// Slices rebuild a RandomRealRange with the same random source and bounds, passing minimum
        /// + range back as the maximum.
        /// </summary>
        protected override ICursor NextRandomSlice(int count, bool vertical)
        {
            return new RandomRealRange(count, vertical, random, minimum, minimum + range);
        }
    }

    /// <summary>
    /// Base of the two-dimensional random cursors. The grid size goes to GridCursor2, and
    /// subclasses supply single values through NextRandomValue and one-dimensional slices through
    /// NextRandomSlice.
    /// </summary>
    private abstract class RandomSequenceBase : GridCursor2
    {
        protected readonly Random random;

        protected abstract double NextRandomValue();

        protected abstract ICursor NextRandomSlice(int count, bool vertical);

        protected RandomSequenceBase(int rows, int columns, Random random)
            : base(rows, columns)
        {
            this.random = random;
        }
    }

    private sealed class RandomIntSequence : RandomSequenceBase
    {
        private readonly int minimum;

        private readonly int maximum;

        internal RandomIntSequence(int rows, int columns, Random random, int minimum, int maximum)
            : base(rows, columns, random)
        {
            this.minimum = minimum;
            this.maximum = maximum;
        }

        protected override double NextRandomValue()
        {
            return random.Next(minimum, maximum);
        }

        /// <summary>
        /// Slices reuse the exclusive maximum unchanged, so they cover the same integer range as
        /// the grid.
        /// </summary>
        protected override ICursor NextRandomSlice(int count, bool vertical)
        {
            return new RandomIntRange(count, vertical, random, minimum, maximum);
        }
    }

    /// <summary>
    /// One-dimensional arithmetic run used for single rows, single columns and the slices of
    /// ArithmeticSequence. Start is the first value and Step the difference between neighbouring
    /// values.
    /// </summary>
    private sealed class ScalarStepSequence : RangeCursor
    {
        protected readonly double Start;

        protected readonly double Step;

        internal ScalarStepSequence(int count, bool vertical, double start, double step)
            : base(count, vertical)
        {
            Start = start;
            Step = step;
        }
    }
}
