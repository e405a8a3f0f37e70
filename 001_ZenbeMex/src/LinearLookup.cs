/*
 * Maps values through samples spaced evenly over 0..1. Forward mode interpolates linearly between
 * neighbouring samples, and inverse mode, fixed at construction, maps a sample value back to its
 * position by binary search.
 */
using System;

internal sealed class LinearLookup : Interpolator
{
    public LinearLookup(float[] values, bool inverse)
    {
        this.values = values;
        this.inverse = inverse;
    }

    public float Evaluate(float value)
    {
        if (this.inverse)
        {
            return this.InverseLookup(value);
        }
        return this.Interpolate(value);
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    private float Interpolate(float value)
    {
        // value must lie in 0..1 so both indices stay in range. With samples {0, 10, 20} and value
        // 0.75, position is 1.5, between 10 and 20, giving 15.
        float position = value * (this.values.Length - 1);
        int lower = (int)Math.Floor(position);
        float lowerValue = this.values[lower];
        int upper = (int)Math.Ceiling(position);
        float upperValue = this.values[upper];
        return lowerValue + (upperValue - lowerValue) * (position - (float)lower);
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    private float InverseLookup(float value)
    {
        // BinarySearch needs ascending samples; a miss returns the complement of the insertion
        // point. Values below the first sample give 0, values above the last give 1.
        int index = Array.BinarySearch<float>(this.values, value);
        if (index >= 0)
        {
            return (float)index / (float)(this.values.Length - 1);
        }
        index = ~index;
        if (index == 0)
        {
            return 0f;
        }
        if (index == this.values.Length)
        {
            return 1f;
        }
        float upperValue = this.values[index];
        float lowerValue = this.values[index - 1];
        // With {0, 10, 20} and value 15, the insertion point is 2, fraction 0.5 and step 0.5,
        // giving 0.5 + 0.25 = 0.75.
        float fraction = (value - lowerValue) / (upperValue - lowerValue);
        float step = 1f / (this.values.Length - 1);
        return (float)(index - 1) / (float)(this.values.Length - 1) + fraction * step;
    }

    private float[] values;

    private bool inverse;
}
