/*
 * Aggregate in which doubles keep a running maximum starting from Measure.Empty, the first double
 * simply becoming the value, so 3, 7 and 5 end at 7.
 */
using System;

internal sealed class MaxClampedMeasure : AggregateFunction
{
    public MaxClampedMeasure()
    {
    }

    protected override Measure AccumulateDouble(Measure current, double value)
    {
        if (current.HasValue())
        {
            return new Measure(Math.Max(current.GetValue(), value));
        }
        return new Measure(value);
    }

    /// <summary>
    /// An int never enters the maximum: an empty measure becomes 0 and a set one is returned
    /// unchanged.
    /// </summary>
    protected override Measure AccumulateInt(Measure current, int value)
    {
        if (current.HasValue())
        {
            return current;
        }
        return new Measure(0d);
    }

    protected override Measure CreateZero()
    {
        return Measure.Empty;
    }

    protected override FieldResult DefaultItem()
    {
        return new MeasureContext(0d);
    }
}
