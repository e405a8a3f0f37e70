/*
 * Static helpers for null-aware and approximate comparisons, bit tests and bounds checks.
 */
using System;

internal static class MathHelpers
{
    /// <summary>
    /// Both null returns true with result true. Exactly one null returns false with result false.
    /// Neither null returns true with result false, leaving the real comparison to the caller.
    /// </summary>
    public static bool TryCompareNulls(object firstObject, object secondObject, out bool result)
    {
        if (firstObject == null && secondObject == null)
        {
            result = true;
            return true;
        }

        result = false;
        if (firstObject == null || secondObject == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Only UIntValue and Label are compared against their zero or default instances; any other
    /// non-null type counts as not default.
    /// </summary>
    public static bool IsNullOrDefaultValue(ValueObjectBase a)
    {
        if (a == null)
        {
            return true;
        }

        if (a is UIntValue)
        {
            return (a as UIntValue).GetValue() == UIntValue.GetZero().GetValue();
        }

        if (a is Label)
        {
            return (a as Label).GetText() == Label.GetDefault().GetText();
        }

        return false;
    }

    public static bool TestBit(uint value, ushort bit)
    {
        if (bit > 31)
        {
            return false;
        }

        // Builds the mask as 2 to the power bit; for example, bit 3 gives 8, testing the fourth
        // bit.
        var flag = (int)System.Math.Pow(2, bit);
        return (value & flag) != 0;
    }

    public static bool TestBit(byte value, int bit)
    {
        if (bit > 7)
        {
            return false;
        }

        var flag = Convert.ToInt32(System.Math.Pow(2, bit));
        return (value & flag) != 0;
    }

    public static uint SetBit(uint value, int bit)
    {
        if (bit > 31)
        {
            return value;
        }

        // Going through UInt64 keeps 2^31 representable before the uint cast, so bit 31 sets the
        // top bit.
        uint flag = (uint)Convert.ToUInt64(System.Math.Pow(2, bit));
        return value | flag;
    }

    public static bool EqualsIgnoreCase(string s1, string s2)
    {
        // Uses the current culture with case ignored, so results for some characters depend on the
        // culture.
        return string.Compare(s1, s2, true) == 0;
    }

    public static bool HasAnyChannel(DocumentBase document)
    {
        return document.registry.GetThirdChannel() != 0 || document.registry.GetFirstChannel() != 0 || document.registry.GetSecondChannel() != 0;
    }

    public static bool ApproxEquals(double a, double b, double delta)
    {
        var value = System.Math.Abs(a - b);
        return value < delta;
    }

    public static bool ApproxEquals(double a, double b)
    {
        var value = System.Math.Abs(a - b);
        // double.Epsilon is the smallest positive double, so this is true only when a − b is
        // exactly zero.
        return value < double.Epsilon;
    }

    /// <summary>
    /// Compares two double and return typical floating point equals
    /// </summary>
    /// <remarks>
    ///	if a or b are zero result means |A - B| &lt; delta;
    ///	otherwise result means |A - B| / (|A| + |B|) &lt; delta
    /// </remarks>
    public static bool RelativelyEqual(double a, double b, double delta)
    {
        // Scales the difference by the magnitudes; for example, 1 and 1.1 with delta 0.1 give
        // 0.1/2.1 ≈ 0.048, which counts as equal.
        var absA = System.Math.Abs(a);
        var absB = System.Math.Abs(b);
        var value = System.Math.Abs(a - b);

        // equal infinities
        if (a == b)
        {
            return true;
        }

        if (a == 0 || b == 0 || value < double.Epsilon)
        {
            // With a zero operand the relative ratio would always be 1, so the absolute difference
            // is compared instead.
            return value < delta;
        }

        return value / (absA + absB) < delta;
    }

    public static bool IsZeroBounds(BoundsBox q)
    {
        return q.GetLeft() == 0 &&
               q.GetRight() == 0 &&
               q.GetTop() == 0 &&
               q.GetBottom() == 0;
    }
}
