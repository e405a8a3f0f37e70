/*
 * Maps a value through a table of samples taken at evenly spaced points on [0,1]. Depending on the
 * flag, it maps forward by linear interpolation or inversely by searching the table and
 * interpolating the position.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class LookupCurve : IScalarTransform
{
    private float[] values;

    private bool isInverse;

    public LookupCurve(float[] arrData, bool isItemOnly)
    {
        this.values = arrData;
        this.isInverse = isItemOnly;
    }

    public float Evaluate(float x)
    {
        if (this.isInverse)
        {
            return this.InverseInterpolate(x);
        }

        return this.Interpolate(x);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private float Interpolate(float x)
    {
        // Example: with 5 samples and x = 0.3, real = 1.2, which blends values[1] and values[2]
        // with weight 0.2.
        var real = x * (values.Length - 1);
        var index0 = (int)Math.Floor(real);
        var v0 = values[index0];

        var index1 = (int)Math.Ceiling(real);

        var v1 = values[index1];

        return v0 + (v1 - v0) * (real - index0);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private float InverseInterpolate(float x)
    {
        // BinarySearch requires values in ascending order. An exact hit maps to i/(n-1).
        var i = Array.BinarySearch(values, x);

        // If element is present
        if (i >= 0)
        {
            return (float)i / (values.Length - 1);
        }

        // Turns the complement back into the insertion index. Index 0 means x is below the first
        // sample, and Length means x is above the last.
        i = ~i;

        if (i == 0)
        {
            return 0;
        }

        if (i == values.Length)
        {
            return 1;
        }

        var v1 = values[i];
        var v0 = values[i - 1];

        var ratio = (x - v0) / (v1 - v0);

        var one = 1f / (values.Length - 1);

        // Example: with values {0,10,20} and x = 15, i = 2, ratio = 0.5 and one = 0.5, giving 0.5
        // + 0.25 = 0.75.
        return (float)(i - 1) / (values.Length - 1) + ratio * one;
    }
}
