using System;

/// <summary>
/// Represents range
/// </summary>
internal sealed class DoubleRange
{
    /// <summary>
    /// Max value of thr range
    /// </summary>
    public readonly double Max;

    /// <summary>
    /// Min value of the range
    /// </summary>
    public readonly double Min;

    /// <summary>
    /// Constructor of the range
    /// </summary>
    /// <param name="min">Min value</param>
    /// <param name="max">Max value</param>
    public DoubleRange(double min, double max)
    {
        // Equal bounds throw too, which keeps GetLength non-zero for Remap's division. NaN bounds
        // pass this test, since every comparison with NaN is false.
        if (min >= max)
        {
            throw new ArgumentOutOfRangeException("min", "min must be less than max");
        }

        Min = min;
        Max = max;
    }

    /// <summary>
    /// Return the range of value as max - min
    /// </summary>
    /// <returns>Diff between max and min values</returns>
    public double GetLength()
    {
        return Max - Min;
    }

    /// <summary>
    /// Returns default value range [0, 255]
    /// </summary>
    /// <returns>Default range [0, 255]</returns>
    public static DoubleRange CreateByteRange()
    {
        return new DoubleRange(0, 255);
    }

    /// <summary>
    /// Returns the instance of default value ragne [0, 1]
    /// </summary>
    /// <returns>Instance of the range with default min = 0, and max = 1</returns>
    public static DoubleRange CreateUnitRange()
    {
        return new DoubleRange(0, 1);
    }

    /// <summary>
    /// Compares specified value to it's source range and translates to the spec
    /// </summary>
    /// <param name="value">Value to translate</param>
    /// <param name="fromRange">Source range</param>
    /// <param name="toRange">Destination range</param>
    /// <returns>Value from destination range, which is equivalent by they ratio to initial range</returns>
    public static double Remap(double value, DoubleRange fromRange, DoubleRange toRange)
    {
        if (fromRange == null)
        {
            throw new ArgumentNullException("fromRange");
        }

        if (toRange == null)
        {
            throw new ArgumentNullException("toRange");
        }

        // Out-of-range values throw instead of being extrapolated. Both ends count as inside, and
        // NaN does not.
        if (!fromRange.Contains(value))
        {
            throw new ArgumentOutOfRangeException("value");
        }

        // The mapping is linear: 51 in [0, 255] is 0.2 of the way along, giving 0.2 in [0, 1].
        double percent = (value - fromRange.Min) / fromRange.GetLength();
        return toRange.Min + (toRange.GetLength() * percent);
    }

    /// <summary>
    /// Check if the specified value is between min and max, both included
    /// </summary>
    /// <param name="value">Value to check</param>
    /// <returns>True - if min &lt;= value &lt;= max, false - otherwise</returns>
    public bool Contains(double value)
    {
        return (value >= Min && value <= Max);
    }

    /// <summary>
    /// If value is out of range returns the closest value of the range, may or may not be equal to min or max
    /// </summary>
    /// <param name="value">value to get closest at range</param>
    public double Clamp(double value)
    {
        // NaN fails both tests and comes back as Max.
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
