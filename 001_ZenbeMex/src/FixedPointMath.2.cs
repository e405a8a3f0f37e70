/// <summary>
/// Fixed-point values are longs scaled by 2^FractionBits; with 16 bits, 1.5 is stored as 98304.
/// </summary>
internal abstract class FixedPointMath
{
    public abstract double Scale();

    protected abstract int FractionBits();
    protected abstract long MaxValue();
    protected abstract long MinValue();

    protected long Clamp(long value)
    {
        if (value > MaxValue())
        {
            return MaxValue();
        }

        if (value < MinValue())
        {
            return MinValue();
        }

        return value;
    }

    protected double ToDouble(long value)
    {
        return value / GetUnit();
    }

    protected long ToFixed(double value)
    {
        return RoundScaled(value, GetUnit());
    }

    protected static long RoundScaled(double value, double scale)
    {
        // Rounding is to nearest with ties to even, the default of Math.Round.
        return (long) System.Math.Round(value * scale);
    }

    protected long FromInt(int value)
    {
        return (long)(value * GetUnit());
    }

    protected static long Add(long left, long right)
    {
        return left + right;
    }

    protected static long Subtract(long left, long right)
    {
        return left - right;
    }

    protected long Multiply(long left, long right)
    {
        // The product is shifted back down by the fraction bits; the long product can overflow
        // before the shift.
        return (left * right) >> FractionBits();
    }

    protected long Divide(long left, long right)
    {
        // The dividend is shifted up first to keep precision; a zero divisor throws
        // DivideByZeroException.
        return (left << FractionBits()) / right;
    }

    protected long Sqrt(long value)
    {
        return ToFixed(System.Math.Sqrt(ToDouble(value)));
    }

    protected static long Negate(long value)
    {
        return -value;
    }

    protected static long Abs(long value)
    {
        return System.Math.Abs(value);
    }

    protected static bool LessThan(long left, long right)
    {
        return left < right;
    }

    private double GetUnit()
    {
        // The shift is done in int, so FractionBits must stay below 31.
        return (1 << FractionBits());
    }
}
