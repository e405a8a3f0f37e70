/*
 * Lanczos resampling weight: sinc(d) times sinc(d/3) inside radius 3 and zero outside, where
 * sinc(x) is sin(πx)/(πx), taken as 1 near zero. For example, Weight(1.5) ≈ -0.212 × 0.637 ≈
 * -0.135.
 */
using System;

/// <summary>
/// Lanczos resize filter with a radius of three.
/// </summary>
internal sealed class LanczosWindow : ResizeFilter
{
    public LanczosWindow()
    {
        this.SetRadius(3d);
    }

    public override double Weight(double distance)
    {
        if (distance < 0d)
        {
            distance = -distance;
        }

        if (distance < 3d)
        {
            return Sinc(distance) * Sinc(distance / 3d);
        }

        return 0d;
    }

    private static double Sinc(double value)
    {
        if (Math.Abs(value) > 1e-08)
        {
            value *= Math.PI;
            return Math.Sin(value) / value;
        }

        return 1d;
    }
}
