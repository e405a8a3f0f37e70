/*
 * Symmetric quadratic filter kernel with support 1.5: Weight(0.25) is 0.6875, Weight(1.0) is
 * 0.125, and the weight is zero from 1.5 outward.
 */
using System;

internal sealed class QuadraticKernel : Kernel
{
    public QuadraticKernel()
    {
        SetSupport(1.5);
    }

    public override double Weight(double x)
    {
        if (x < 0d)
        {
            x = -x;
        }
        if (x < 0.5)
        {
            return 0.75 - x * x;
        }
        if (x < 1.5)
        {
            return 0.5 * Math.Pow(x - 1.5, 2d);
        }
        return 0d;
    }
}
