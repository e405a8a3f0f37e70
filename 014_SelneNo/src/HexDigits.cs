/*
 * Static numeric helpers: a decimal digit count found by comparing against powers of ten, a
 * mapping from one digit to a lowercase hex character, null-aware min and max, and a
 * tolerance-based comparison of doubles.
 */
using System;

internal static class HexDigits
{
    public static int CountDecimalDigits(ulong value)
    {
        // Splitting at 10^10 first keeps every path to about ten comparisons at most. Examples: 0
        // gives 1, 12345 gives 5, and ulong.MaxValue, which has 20 digits, gives 20.
        if (value < 10000000000ul)
        {
            if (value < 10ul)
            {
                return 1;
            }

            if (value < 100ul)
            {
                return 2;
            }

            if (value < 1000ul)
            {
                return 3;
            }

            if (value < 10000ul)
            {
                return 4;
            }

            if (value < 100000ul)
            {
                return 5;
            }

            if (value < 1000000ul)
            {
                return 6;
            }

            if (value < 10000000ul)
            {
                return 7;
            }

            if (value < 100000000ul)
            {
                return 8;
            }

            if (value < 1000000000ul)
            {
                return 9;
            }

            return 10;
        }

        if (value < 100000000000ul)
        {
            return 11;
        }

        if (value < 1000000000000ul)
        {
            return 12;
        }

        if (value < 10000000000000ul)
        {
            return 13;
        }

        if (value < 100000000000000ul)
        {
            return 14;
        }

        if (value < 1000000000000000ul)
        {
            return 15;
        }

        if (value < 10000000000000000ul)
        {
            return 16;
        }

        if (value < 100000000000000000ul)
        {
            return 17;
        }

        if (value < 1000000000000000000ul)
        {
            return 18;
        }

        if (value < 10000000000000000000ul)
        {
            return 19;
        }

        return 20;
    }

    public static char DigitToHexChar(int digit)
    {
        // 48 is '0' and 97 is 'a', so 11 gives 'b'; nothing checks the range, so callers must pass
        // 0 to 15.
        if (digit <= 9)
        {
            return (char)(digit + 48);
        }

        return (char)(digit - 10 + 97);
    }

    public static System.Nullable<int> MinNullable(System.Nullable<int> v1, System.Nullable<int> v2)
    {
        // Null means absent, not smallest: MinNullable(null, 3) is 3, and only two nulls give
        // null. The Max overloads follow the same rule.
        if (v1 == null)
        {
            return v2;
        }

        if (v2 == null)
        {
            return v1;
        }

        return System.Math.Min(v1.Value, v2.Value);
    }

    public static System.Nullable<int> MaxNullable(System.Nullable<int> v1, System.Nullable<int> v2)
    {
        if (v1 == null)
        {
            return v2;
        }

        if (v2 == null)
        {
            return v1;
        }

        return System.Math.Max(v1.Value, v2.Value);
    }

    public static System.Nullable<double> MaxNullable(System.Nullable<double> v1, System.Nullable<double> v2)
    {
        if (v1 == null)
        {
            return v2;
        }

        if (v2 == null)
        {
            return v1;
        }

        return System.Math.Max(v1.Value, v2.Value);
    }

    public static bool ApproximatelyEqual(double value1, double value2)
    {
        // Testing exact equality first also covers equal infinities, whose difference would be NaN
        // and fail the range test.
        if (value1 == value2)
        {
            return true;
        }

        // The tolerance is the double epsilon scaled by both magnitudes plus 10. For 1 and 1 +
        // 1e-15 it is 12 × 2.22e-16 ≈ 2.66e-15, which exceeds the difference, so the two compare
        // equal.
        double tolerance = (System.Math.Abs(value1) + System.Math.Abs(value2) + 10d) * 2.220446049250313e-16;
        double difference = value1 - value2;
        return -tolerance < difference && tolerance > difference;
    }
}
