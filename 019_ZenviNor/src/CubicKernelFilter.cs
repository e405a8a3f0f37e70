using System;

internal sealed class CubicKernelFilter : Kernel
{
    public CubicKernelFilter()
    {
        SetRadius(2d);
    }

    /// <summary>
    /// Cubic B-spline kernel with support radius 2; it is symmetric, so negative x is mirrored.
    /// </summary>
    public override double Evaluate(double x)
    {
        if (x < 0d)
        {
            x = -x;
        }

        if (x < 1d)
        {
            double square = x * x;
            // At x=0 the result is about 2/3; at x=1 both branches give 1/6.
            return 0.5 * square * x - square + 0.6666666865348816;
        }

        if (x < 2d)
        {
            x = 2d - x;
            return Math.Pow(x, 3d) / 6d;
        }

        return 0d;
    }
}
