/*
 * Holds four edge values (left, top, right, bottom), each with a ChartEnumValue style, plus a
 * CsvKind, on top of the property storage from PropertyHolderBase. A NaN edge value means unset,
 * and the Has methods test for that. Equals and GetHashCode use the same nine fields, with doubles
 * compared through MathUtil.efpg and hashed after rounding to ten decimals. Clone makes a
 * memberwise copy and hands it the result of CloneProperties through TabStops.
 */
using System;

internal sealed class ChartRichText : PropertyHolderBase
{
    private double left = double.NaN;

    private ChartEnumValue leftStyle = ChartEnumValue.Auto;

    private CsvKind kind = CsvKind.Auto;

    private double top = double.NaN;

    private ChartEnumValue topStyle = ChartEnumValue.Auto;

    private double right = double.NaN;

    private ChartEnumValue rightStyle = ChartEnumValue.Auto;

    private double bottom = double.NaN;

    private ChartEnumValue bottomStyle = ChartEnumValue.Auto;

    internal ChartRichText Clone()
    {
        ChartRichText obj = (ChartRichText) MemberwiseClone();
        obj.TabStops(CloneProperties());
        return obj;
    }

    public override bool Equals(object obj)
    {
        if (obj == this)
        {
            return true;
        }

        if (!ArgumentGuard.AreEquivalent(this, obj))
        {
            return false;
        }

        // This cast is reached only after AreEquivalent has accepted obj. Fields are then compared
        // through the getters in declaration order, stopping at the first mismatch.
        ChartRichText other = (ChartRichText) obj;
        return MathUtil.efpg(GetLeft(), other.GetLeft()) &&
            GetLeftStyle().Equals(other.GetLeftStyle()) &&
            GetKind().Equals(other.GetKind()) &&
            MathUtil.efpg(GetTop(), other.GetTop()) &&
            GetTopStyle().Equals(other.GetTopStyle()) &&
            MathUtil.efpg(GetRight(), other.GetRight()) &&
            GetRightStyle().Equals(other.GetRightStyle()) &&
            MathUtil.efpg(GetBottom(), other.GetBottom()) &&
            GetBottomStyle().Equals(other.GetBottomStyle());
    }

    public override int GetHashCode()
    {
        // The leading 0 ^ has no effect. Because of rounding, 1.00000000001 and 1.0 both become
        // 1.0 and hash alike. NaN edges round to NaN and hash alike too.
        return 0 ^ GetRoundedHash(GetLeft()) ^ GetLeftStyle().GetHashCode() ^ GetKind().GetHashCode() ^ GetRoundedHash(GetTop()) ^ GetTopStyle().GetHashCode() ^
               GetRoundedHash(GetRight()) ^ GetRightStyle().GetHashCode() ^ GetRoundedHash(GetBottom()) ^ GetBottomStyle().GetHashCode();
    }

    private static int GetRoundedHash(double value)
    {
        return Math.Round(value, 10).GetHashCode();
    }

    internal double GetLeft()
    {
        return left;
    }

    internal void SetLeft(double value)
    {
        left = value;
    }

    internal ChartEnumValue GetLeftStyle()
    {
        return leftStyle;
    }

    internal void SetLeftStyle(ChartEnumValue value)
    {
        leftStyle = value;
    }

    internal CsvKind GetKind()
    {
        return kind;
    }

    internal void SetKind(CsvKind value)
    {
        kind = value;
    }

    internal double GetTop()
    {
        return top;
    }

    internal void SetTop(double value)
    {
        top = value;
    }

    internal ChartEnumValue GetTopStyle()
    {
        return topStyle;
    }

    internal void SetTopStyle(ChartEnumValue value)
    {
        topStyle = value;
    }

    internal double GetRight()
    {
        return right;
    }

    internal void SetRight(double value)
    {
        right = value;
    }

    internal ChartEnumValue GetRightStyle()
    {
        return rightStyle;
    }

    internal void SetRightStyle(ChartEnumValue value)
    {
        rightStyle = value;
    }

    internal double GetBottom()
    {
        return bottom;
    }

    internal void SetBottom(double value)
    {
        bottom = value;
    }

    internal ChartEnumValue GetBottomStyle()
    {
        return bottomStyle;
    }

    internal void SetBottomStyle(ChartEnumValue value)
    {
        bottomStyle = value;
    }

    internal bool HasNoValues()
    {
        // True only when all four edges are NaN. Styles and kind are not considered.
        return !HasRight() && !HasBottom() && !HasTop() && !HasLeft();
    }

    internal bool HasRight()
    {
        return !double.IsNaN(right);
    }

    internal bool HasBottom()
    {
        return !double.IsNaN(bottom);
    }

    internal bool HasTop()
    {
        return !double.IsNaN(top);
    }

    internal bool HasLeft()
    {
        return !double.IsNaN(left);
    }

    internal bool IsNone()
    {
        // Looks only at kind; edge values and styles are ignored.
        return kind == CsvKind.None;
    }
}
