/*
 * A three-lobe Lanczos kernel: sinc(x) windowed by sinc(x/3), zero from distance 3 outward.
 */
using System;

internal sealed class SincFilter : FilterKernel
{
    public SincFilter()
    {
    }

    public double SupportWidth
    {
        get { return 3d; }
    }

    public double Evaluate(double x)
    {
        if (x < 0d)
        {
            x = -x;
        }

        if (x < 3d)
        {
            // The kernel is symmetric in x. At 1.5 it gives about -0.212 * 0.637 = -0.135.
            return Sinc(x) * Sinc(x / 3d);
        }
        return 0d;
    }

    private double Sinc(double x)
    {
        if (x == 0d)
        {
            return 1d;
        }
        x *= Math.PI;
        return Math.Sin(x) / x;
    }
}
