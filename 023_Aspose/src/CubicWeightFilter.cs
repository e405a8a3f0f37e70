/// <summary>
/// Gives a symmetric piecewise cubic weight: one polynomial below |x| = 1, another up to 2, then
/// zero, each divided by 6. This yields about 0.889 at 0, 0.056 at 1 and 0 at 2.
/// </summary>
internal sealed class CubicWeightFilter : ResampleKernel
{
    public CubicWeightFilter()
    {
        d(2d);
    }

    public override double ComputeWeight(double x)
    {
        if (x < 0d)
        {
            x = -x;
        }

        double squared = x * x;
        if (x < 1d)
        {
            x = 7d * (x * squared) + -12d * squared + 5.333333333333333d;
            return x / 6d;
        }

        if (x < 2d)
        {
            x = -2.3333333333333335d * (x * squared) + 12d * squared + -20d * x + 10.666666666666666d;
            return x / 6d;
        }

        return 0d;
    }
}
