/*
 * Lanczos resize kernel with support 3: the weight is sinc(x)·sinc(x/3) for |x| below 3 and zero
 * at 3 and beyond.
 */
using System;

internal sealed class Lanczos3Kernel : ResizeKernel
{
    public Lanczos3Kernel()
    {
        SetSupport(3.0);
    }

    public override double Weight(double x)
    {
        if (x < 0.0)
            x = -x;
        if (x < 3.0)
            return Sinc(x) * Sinc(x / 3.0);
        return 0.0;
    }

    private static double Sinc(double x)
    {
        // Near zero the sinc limit of 1 is returned, which avoids dividing by zero.
        if (Math.Abs(x) > 1.0E-08)
        {
            x *= 3.1415926535897931;
            return Math.Sin(x) / x;
        }
        return 1.0;
    }
}
