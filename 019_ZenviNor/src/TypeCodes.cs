/*
 * Maps CLR types to PrimitiveCode values and parses integers, decimals, hex digits, GUIDs and time
 * spans from text. Type lookup checks a fixed table first, then falls back to the underlying type
 * of enums and nullable enums. The Int32, Int64 and Decimal parsers read a slice of a char array
 * given by a start index and a length. They report Success, Fail or Overflow instead of throwing
 * and return the value through an out parameter.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

internal static class TypeCodes {
    /// <summary>
    /// Each value type and its nullable form have separate codes, so int and int? map to different
    /// entries.
    /// </summary>
    private static readonly Dictionary<Type, PrimitiveCode> typeCodes = new Dictionary<Type, PrimitiveCode>() {
        {
            typeof (char),
            PrimitiveCode.Char
        },
        {
            typeof (char?),
            PrimitiveCode.CharC
        },
        {
            typeof (bool),
            PrimitiveCode.Boolean
        },
        {
            typeof (bool?),
            PrimitiveCode.BooleanC
        },
        {
            typeof (sbyte),
            PrimitiveCode.SByte
        },
        {
            typeof (sbyte?),
            PrimitiveCode.SByteC
        },
        {
            typeof (short),
            PrimitiveCode.Int16
        },
        {
            typeof (short?),
            PrimitiveCode.Int16C
        },
        {
            typeof (ushort),
            PrimitiveCode.UInt16
        },
        {
            typeof (ushort?),
            PrimitiveCode.UInt16C
        },
        {
            typeof (int),
            PrimitiveCode.Int32
        },
        {
            typeof (int?),
            PrimitiveCode.Int32C
        },
        {
            typeof (byte),
            PrimitiveCode.Byte
        },
        {
            typeof (byte?),
            PrimitiveCode.ByteC
        },
        {
            typeof (uint),
            PrimitiveCode.UInt32
        },
        {
            typeof (uint?),
            PrimitiveCode.UInt32C
        },
        {
            typeof (long),
            PrimitiveCode.Int64
        },
        {
            typeof (long?),
            PrimitiveCode.Int64C
        },
        {
            typeof (ulong),
            PrimitiveCode.UInt64
        },
        {
            typeof (ulong?),
            PrimitiveCode.UInt64C
        },
        {
            typeof (float),
            PrimitiveCode.Single
        },
        {
            typeof (float?),
            PrimitiveCode.SingleC
        },
        {
            typeof (double),
            PrimitiveCode.Double
        },
        {
            typeof (double?),
            PrimitiveCode.DoubleC
        },
        {
            typeof (DateTime),
            PrimitiveCode.DateTime
        },
        {
            typeof (DateTime?),
            PrimitiveCode.DateTimeC
        },
        {
            typeof (Decimal),
            PrimitiveCode.Decimal
        },
        {
            typeof (Decimal?),
            PrimitiveCode.DecimalC
        },
        {
            typeof (Guid),
            PrimitiveCode.Guid
        },
        {
            typeof (Guid?),
            PrimitiveCode.GuidC
        },
        {
            typeof (TimeSpan),
            PrimitiveCode.TimeSpan
        },
        {
            typeof (TimeSpan?),
            PrimitiveCode.TimeSpanC
        },
        {
            typeof (Uri),
            PrimitiveCode.Uri
        },
        {
            typeof (string),
            PrimitiveCode.String
        },
        {
            typeof (byte[]),
            PrimitiveCode.Binary
        }
    };

    /// <summary>
    /// This overload discards whether an enum was unwrapped.
    /// </summary>
    public static PrimitiveCode GetTypeCode(Type a) {
        bool flag;
        return TypeCodes.GetTypeCode(a, out flag);
    }

    /// <summary>
    /// b reports whether a was an enum or nullable enum that was mapped through its underlying
    /// type. A null a makes the dictionary lookup throw.
    /// </summary>
    public static PrimitiveCode GetTypeCode(Type a, out bool b) {
        PrimitiveCode code;
        if (TypeCodes.typeCodes.TryGetValue(a, out code)) {
            b = false;
            return code;
        }
        if (TypeExtensions3.IsEnumType(a)) {
            b = true;
            // For example, an enum backed by byte maps to Byte with b set to true.
            return TypeCodes.GetTypeCode(Enum.GetUnderlyingType(a));
        }
        if (TypeHelper.IsNullableType(a)) {
            Type underlyingType = Nullable.GetUnderlyingType(a);
            if (TypeExtensions3.IsEnumType(underlyingType)) {
                // A nullable enum becomes Nullable of its underlying type, so a nullable
                // int-backed enum maps to Int32C.
                Type nullableType = typeof (Nullable<>).MakeGenericType(Enum.GetUnderlyingType(underlyingType));
                b = true;
                return TypeCodes.GetTypeCode(nullableType);
            }
        }
        b = false;
        // Anything else, including nullable types not in the table, maps to SerializationError.
        return PrimitiveCode.SerializationError;
    }

    public static TimeSpan ParseTimeSpan(string a) {
        return TimeSpan.Parse(a);
    }

    public static ParseOutcome ParseInt32(char[] a, int b, int c, out int g) {
        g = 0;
        if (c == 0)
            return ParseOutcome.Fail;
        int index;
        // A leading '-' (45) is stripped, and a '-' on its own fails.
        bool flag = (int)a[b] == 45;
        if (flag) {
            if (c == 1)
                return ParseOutcome.Fail;
            ++b;
            --c;
        }
        int num1 = b + c;
        // More than ten digits, or ten digits starting above '2', cannot fit. The digits are still
        // checked so that non-digits report Fail rather than Overflow.
        if (c > 10 || c == 10 && (int)a[b] - 48 > 2) {
            for (int index1 = b; index1 < num1; ++index1) {
                int num2 = (int)a[index1] - 48;
                if (num2 < 0 || num2 > 9)
                    return ParseOutcome.Fail;
            }
            return ParseOutcome.Overflow;
        }
        for (index = b; index < num1; ++index) {
            int num2 = (int)a[index] - 48;
            if (num2 < 0 || num2 > 9)
                return ParseOutcome.Fail;
            // The value is accumulated as a negative number so that int.MinValue, which has no
            // positive counterpart, can be parsed. A wrap-around makes num3 positive and therefore
            // greater than g. For "-123", g goes 0, -1, -12, -123.
            int num3 = 10 * g - num2;
            if (num3 > g) {
                ++index;
                for (; index < num1; ++index) {
                    num2 = (int)a[index] - 48;
                    if (num2 < 0 || num2 > 9)
                        return ParseOutcome.Fail;
                }
                return ParseOutcome.Overflow;
            }
            g = num3;
        }
        // A positive input such as "2147483648" accumulates to int.MinValue, which cannot be
        // negated, so it reports Overflow.
        if (!flag) {
            if (g == int.MinValue)
                return ParseOutcome.Overflow;
            g = -g;
        }
        return ParseOutcome.Success;
    }

    public static ParseOutcome ParseInt64(char[] a, int b, int c, out long g) {
        g = 0L;
        if (c == 0)
            return ParseOutcome.Fail;
        int index;
        bool flag = (int)a[b] == 45;
        if (flag) {
            if (c == 1)
                return ParseOutcome.Fail;
            ++b;
            --c;
        }
        int num1 = b + c;
        // Only inputs of more than 19 digits are caught up front; values of 19 digits rely on the
        // wrap check below.
        if (c > 19) {
            for (int index1 = b; index1 < num1; ++index1) {
                int num2 = (int)a[index1] - 48;
                if (num2 < 0 || num2 > 9)
                    return ParseOutcome.Fail;
            }
            return ParseOutcome.Overflow;
        }
        for (index = b; index < num1; ++index) {
            int num2 = (int)a[index] - 48;
            if (num2 < 0 || num2 > 9)
                return ParseOutcome.Fail;
            // This uses the same negative accumulation as ParseInt32, so long.MinValue parses.
            long num3 = 10L * g - (long)num2;
            if (num3 > g) {
                ++index;
                for (; index < num1; ++index) {
                    num2 = (int)a[index] - 48;
                    if (num2 < 0 || num2 > 9)
                        return ParseOutcome.Fail;
                }
                return ParseOutcome.Overflow;
            }
            g = num3;
        }
        if (!flag) {
            if (g == long.MinValue)
                return ParseOutcome.Overflow;
            g = -g;
        }
        return ParseOutcome.Success;
    }

    public static ParseOutcome ParseDecimal(char[] a, int b, int c, out Decimal g) {
        g = new Decimal();
        if (c == 0)
            return ParseOutcome.Fail;
        bool flag = (int)a[b] == 45;
        if (flag) {
            if (c == 1)
                return ParseOutcome.Fail;
            ++b;
            --c;
        }
        // fractionStart and fractionEnd bracket the digits after '.', and both stay at end when
        // there is no '.'. exponent collects the E part and later the scale adjustments.
        int index = b;
        int end = b + c;
        int fractionStart = end;
        int fractionEnd = end;
        int exponent = 0;
        // high holds the first 19 significant digits and low the next ones, up to 29 digits in
        // all. Digits beyond that are only counted, and the first of them is kept for rounding.
        ulong high = 0;
        ulong low = 0;
        int digitCount = 0;
        int droppedCount = 0;
        char? firstDropped = null;
        bool? limitReached = null;
        for (; index < end; ++index) {
            char ch = a[index];
            if (ch != '.' && ch != 'E' && ch != 'e') {
                if (ch < '0' || ch > '9')
                    return ParseOutcome.Fail;
                // A leading '0' may stand alone or be followed by '.', 'e' or 'E', so "012" fails
                // and "0.12" passes. When such a character follows, the zero is skipped rather
                // than accumulated.
                if (index == b && ch == '0') {
                    ++index;
                    if (index != end) {
                        ch = a[index];
                        if (ch != '.' && ch != 'e' && ch != 'E')
                            return ParseOutcome.Fail;
                    }
                }
            }
            if (ch == '.') {
                // '.' fails at the start, as the last character, or when it appears a second time.
                if (index == b || index + 1 == end || fractionStart != end)
                    return ParseOutcome.Fail;
                fractionStart = index + 1;
                continue;
            }
            if (ch == 'E' || ch == 'e') {
                if (index == b || index == fractionStart)
                    return ParseOutcome.Fail;
                ++index;
                if (index == end)
                    return ParseOutcome.Fail;
                // fractionEnd marks the 'E', so only the digits before it count as fraction
                // digits.
                if (fractionStart < end)
                    fractionEnd = index - 1;
                ch = a[index];
                bool negativeExponent = false;
                if (ch == '+') {
                    ++index;
                } else if (ch == '-') {
                    negativeExponent = true;
                    ++index;
                }
                while (index < end) {
                    ch = a[index];
                    if (ch < '0' || ch > '9')
                        return ParseOutcome.Fail;
                    int next = 10 * exponent + (ch - 48);
                    if (exponent < next)
                        exponent = next;
                    ++index;
                }
                if (negativeExponent)
                    exponent = -exponent;
                continue;
            }
            // At 28 digits, a one-time comparison against a fixed limit decides whether a 29th
            // digit still fits. If it does not, that digit and all later ones are dropped.
            bool dropDigit = digitCount >= 29;
            if (!dropDigit && digitCount == 28) {
                if (!limitReached.HasValue)
                    limitReached = high > 7922816251426433759UL || high == 7922816251426433759UL && (low > 354395033UL || low == 354395033UL && ch > '5');
                dropDigit = limitReached.Value;
            }
            if (!dropDigit) {
                if (digitCount < 19)
                    high = high * 10UL + (ulong)(ch - 48);
                else
                    low = low * 10UL + (ulong)(ch - 48);
                ++digitCount;
                continue;
            }
            if (!firstDropped.HasValue)
                firstDropped = ch;
            ++droppedCount;
        }
        // Each dropped digit raises the scale by one and each fraction digit lowers it. "12.5e1"
        // gives high 125 and exponent 1 + 0 − 1 = 0, so the result is 125. "1.25" gives exponent
        // −2.
        exponent += droppedCount;
        exponent -= fractionEnd - fractionStart;
        // new Decimal(1, 0, 0, false, s) equals 10 to the power −s, so dividing by it multiplies.
        // The result is high × 10^(digitCount−19) + low.
        if (digitCount <= 19)
            g = (Decimal)high;
        else
            g = (Decimal)high / new Decimal(1, 0, 0, false, (byte)(digitCount - 19)) + (Decimal)low;
        // A positive scale adds digits. More than 29 digits in total overflow, and exactly 29 are
        // checked against a fixed limit before the final multiplication by ten.
        if (exponent > 0) {
            digitCount += exponent;
            if (digitCount > 29)
                return ParseOutcome.Overflow;
            if (digitCount == 29) {
                if (exponent > 1) {
                    g = g / new Decimal(1, 0, 0, false, (byte)(exponent - 1));
                    if (g > new Decimal(-1717986919, -1717986919, 429496729, false, (byte)0))
                        return ParseOutcome.Overflow;
                } else if (g == new Decimal(-1717986919, -1717986919, 429496729, false, (byte)0)) {
                    if (firstDropped.HasValue && firstDropped.Value > '5')
                        return ParseOutcome.Overflow;
                }
                g *= new Decimal(10);
            } else
                g = g / new Decimal(1, 0, 0, false, (byte)exponent);
        } else {
            // Rounds up when the first dropped digit is 5 or more.
            if (firstDropped.HasValue && firstDropped.Value >= '5' && exponent >= -28)
                ++g;
            if (exponent < 0) {
                // A value whose digits all fall below the smallest representable scale becomes
                // zero.
                if (digitCount + exponent + 28 <= 0) {
                    g = flag ? Decimal.Zero : Decimal.Zero;
                    return ParseOutcome.Success;
                }
                // Scales down by 10^−exponent. Beyond 28 places, the value is first divided by a
                // fixed constant and the rest of the scale is applied afterwards.
                if (exponent >= -28)
                    g = g * new Decimal(1, 0, 0, false, (byte)-exponent);
                else {
                    g = g / new Decimal(268435456, 1042612833, 542101086, false, (byte)0);
                    g = g * new Decimal(1, 0, 0, false, (byte)(-exponent - 28));
                }
            }
        }
        if (flag)
            g = -g;
        return ParseOutcome.Success;
    }

    /// <summary>
    /// A null string throws. Otherwise the string must match a pattern taken from the resource
    /// strings before the Guid constructor runs. A non-match returns false with Guid.Empty.
    /// </summary>
    public static bool ParseGuid(string a, out Guid b) {
        if (a == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-922959327));
        if (new Regex(ResourceStrings2.GetString(-922959306)).Match(a).Success) {
            b = new Guid(a);
            return true;
        }
        b = Guid.Empty;
        return false;
    }

    /// <summary>
    /// c is the end index, not a length. Each digit is shifted four bits for every position it sits
    /// before c, so "1A" over 0..2 gives 16 + 10 = 26. Any non-hex character resets g to 0 and
    /// returns false.
    /// </summary>
    public static bool TryParseHex(char[] a, int b, int c, out int g) {
        g = 0;
        for (int index = b; index < c; ++index) {
            char ch = a[index];
            int num;
            if (ch <= '9' && ch >= '0')
                num = (int)ch - 48;
            else if (ch <= 'F' && ch >= 'A')
                num = (int)ch - 55;
            else if (ch <= 'f' && ch >= 'a')
                num = (int)ch - 87;
            else {
                g = 0;
                return false;
            }
            g += num << (c - 1 - index) * 4;
        }
        return true;
    }
}
