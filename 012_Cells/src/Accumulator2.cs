/*
 * Sums products into one double: Accumulate adds a*b, AccumulateScaled adds a*b*e, Total wraps the
 * sum without clearing it and Reset zeroes it. Unit and Zero give the value error.
 */
using Aspose.Cells;
using System.Xml.XPath;
internal sealed class Accumulator2 : IFunctionResolver
{
    private double total;
    public override Cell2 Unit()
    {
        return ErrorValue.ValueError;
    }

    public override void Reset()
    {
        total = 0;
    }

    /// <summary>
    /// True when either argument is exactly 0; there is no tolerance, so (0.0001, 5) gives false.
    /// </summary>
    public override bool IsNearZero(double a, double b)
    {
        if (a == 0)
        {
            return true;
        }
        return b == 0;
    }

    public override bool IsNearZeroPair(double a, double b)
    {
        if (a == 0)
        {
            return true;
        }
        return b == 0;
    }

    public override Cell2 Accumulate(double a, double b)
    {
        total += a * b;
        return null;
    }

    public override Cell2 AccumulateScaled(double a, double b, int e)
    {
        total += a * b * e;
        return null;
    }

    public override Cell2 Total()
    {
        return ValueFactory2.CreateDoubleValue(total);
    }

    public override Cell2 Zero()
    {
        return ErrorValue.ValueError;
    }
}
