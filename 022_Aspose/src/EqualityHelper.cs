/*
 * Static comparison helpers: null matching ahead of an equality check, null-or-default tests for
 * two key types, single-bit tests and sets on integer fields, and absolute and relative
 * floating-point tolerance checks. No method keeps any state between calls.
 */
using System;

internal static class EqualityHelper
{
    /// <summary>
    /// Returns false when exactly one is null, so the two differ. Otherwise returns true, and equal
    /// is true when both are null; when both are non-null the caller must still compare them.
    /// </summary>
    public static bool TryMatchNulls(object left, object right, out bool equal)
    {
        if (left == null && right == null)
        {
            equal = true;
            return true;
        }

        equal = false;

        return left != null && right != null;
    }

    /// <summary>
    /// Null counts as default. So does an OffsetValue whose raw value equals that of GetZero(), or
    /// a NamedToken whose text equals GetEmpty()'s text. Any other subtype returns false. The
    /// object cast makes the null test a reference check, bypassing any == operator the type may
    /// define.
    /// </summary>
    public static bool IsNullOrDefault(EquatableKey obj)
    {
        if ((object)obj == null)
        {
            return true;
        }

        if (obj is OffsetValue)
        {
            return (obj as OffsetValue).GetRawValue() == OffsetValue.GetZero().GetRawValue();
        }

        return obj is NamedToken && (obj as NamedToken).GetText() == NamedToken.GetEmpty().GetText();
    }

    /// <summary>
    /// Bits past 31 return false instead of throwing. The mask is 2 to the power of bit, so bit 3
    /// gives mask 8, and a field of 12 tests true.
    /// </summary>
    public static bool IsBitSet(uint field, ushort bit)
    {
        if (bit > 31)
        {
            return false;
        }

        int bitMask = (int)Math.Pow(2, bit);
        return (field & bitMask) != 0;
    }

    public static bool IsBitSet(byte field, int bit)
    {
        if (bit > 7)
        {
            return false;
        }

        int bitMask = (int)Math.Pow(2, bit);
        return (field & bitMask) != 0;
    }

    /// <summary>
    /// An out-of-range bit leaves the field unchanged; otherwise the mask is ORed in, so field 1
    /// with bit 4 gives 1 | 16 = 17.
    /// </summary>
    public static uint SetBit(uint field, int bit)
    {
        if (bit > 31)
        {
            return field;
        }

        uint bitMask = (uint)Math.Pow(2, bit);
        return field | bitMask;
    }

    public static bool EqualsIgnoreCase(string a, string b)
    {
        return string.Compare(a, b, true) == 0;
    }

    /// <summary>
    /// True when any of the three values read from layer.elementCache is non-zero; layer must not
    /// be null.
    /// </summary>
    public static bool HasAnyFlag(LayerBase layer)
    {
        return layer.elementCache.ywa() != 0 || layer.elementCache.yvy() != 0 || layer.elementCache.yvz() != 0;
    }

    public static bool IsWithinTolerance(double left, double right, double epsilon)
    {
        double diff = Math.Abs(left - right);

        return diff < epsilon;
    }

    public static bool IsNearlyEqual(double left, double right)
    {
        double diff = Math.Abs(left - right);

        return diff < double.Epsilon;
    }

    /// <summary>
    /// Exactly equal inputs return true at once. When either input is zero or the gap is below
    /// double.Epsilon, the absolute difference is compared with epsilon instead of a ratio.
    /// Otherwise the difference is scaled by the sum of magnitudes: 100 and 101 with epsilon 0.01
    /// give 1/201 ≈ 0.005, which passes.
    /// </summary>
    public static bool IsRelativelyEqual(double left, double right, double epsilon)
    {
        double d1 = Math.Abs(left);
        double d2 = Math.Abs(right);

        double diff = Math.Abs(left - right);

        if (left == right)
        {
            return true;
        }

        if (left == 0 || right == 0 || diff < double.Epsilon)
        {
            return diff < epsilon;
        }

        return diff / (d1 + d2) < epsilon;
    }

    public static bool IsEmpty(DoubleQuad quad)
    {
        return quad.GetFirst() == 0 && quad.GetThird() == 0 && quad.GetSecond() == 0 && quad.GetFourth() == 0;
    }
}
