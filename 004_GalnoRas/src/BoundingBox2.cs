/*
 * Holds four edge coordinates and a line style behind get/set pairs, with value equality over all
 * five fields; Equals and GetHashCode read the same fields, so equal boxes get equal hashes.
 */
using System;

internal sealed class BoundingBox2 : IBorderMetrics, ComparisonStyle2
{
    private double top;

    private double bottom;

    private double left;

    private double right;

    private IFlag lineStyle;

    public double GetTop()
    {
        return top;
    }

    public void SetTop(double value)
    {
        top = value;
    }

    public double GetBottom()
    {
        return bottom;
    }

    public void SetBottom(double value)
    {
        bottom = value;
    }

    public double GetLeft()
    {
        return left;
    }

    public void SetLeft(double value)
    {
        left = value;
    }

    public double GetRight()
    {
        return right;
    }

    public void SetRight(double value)
    {
        right = value;
    }

    public IFlag GetLineStyle()
    {
        return lineStyle;
    }

    public void SetLineStyle(IFlag value)
    {
        lineStyle = value;
    }

    /// <summary>
    /// An object of another runtime type never matches. All five comparisons are evaluated into the
    /// array before BoolArrays.AllTrue sees them, and double.Equals counts NaN as equal to NaN.
    /// lineStyle is dereferenced here and in GetHashCode, so it must be set first.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null || GetType() != obj.GetType())
        {
            return false;
        }
        BoundingBox2 other = (BoundingBox2)obj;
        return BoolArrays.AllTrue(new bool[5] { top.Equals(other.top), bottom.Equals(other.bottom), left.Equals(other.left), right.Equals(other.right), lineStyle.Equals(other.lineStyle) });
    }

    public override int GetHashCode()
    {
        return ((((391 + top.GetHashCode()) * 23 + bottom.GetHashCode()) * 23 + left.GetHashCode()) * 23 + right.GetHashCode()) * 23 + lineStyle.GetHashCode();
    }
}
