/*
 * Immutable interval with Min below Max, used to test, clamp and linearly remap values. Its
 * factories give the ranges 0 to 255 and 0 to 1.
 */
using System;
using System.Text;
internal sealed class ValueRange3
{
    public readonly double Max;

    public readonly double Min;

    /// <summary>
    /// Rejecting a min equal to max keeps Length above zero, so Remap never divides by zero.
    /// </summary>
    public ValueRange3(double min, double max)
    {
        if (min >= max)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923705409), ResourceStrings2.GetString(-923705468));
        Min = min;
        Max = max;
    }

    public double Length()
    {
        return Max - Min;
    }

    public static ValueRange3 CreateByteRange()
    {
        return new ValueRange3(0.0, 255.0);
    }

    public static ValueRange3 CreateUnitRange()
    {
        return new ValueRange3(0.0, 1.0);
    }

    public static double Remap(double value, ValueRange3 source, ValueRange3 target)
    {
        if (source == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923705492));
        if (target == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923705487));
        if (!source.Contains(value))
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923705530));
        // Example: 127.5 from 0–255 gives a ratio of 0.5, which maps to 0.5 in 0–1. Values outside
        // source throw above instead of being extrapolated.
        double ratio = (value - source.Min) / source.Length();
        return target.Min + target.Length() * ratio;
    }

    public bool Contains(double value)
    {
        if (value >= Min)
        {
            return value <= Max;
        }

        return false;
    }

    /// <summary>
    /// Example for 0–255: -3 gives 0 and 300 gives 255, while NaN fails both tests and gives Max.
    /// </summary>
    public double Clamp(double value)
    {
        if (Contains(value))
        {
            return value;
        }

        if (value < Min)
        {
            return Min;
        }

        return Max;
    }
}
