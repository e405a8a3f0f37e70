/// <summary>
/// Resize kernel with support 2, piecewise cubic in |x|: weight 1 at x=0, 0 at |x|=1 and |x|=2, and
/// 0 beyond.
/// </summary>
internal sealed class CubicSplineKernel2 : ResizeKernel
{
    public CubicSplineKernel2() {
        SetSupport(2d);
    }

    public override double Weight(double x)
    {
        if (x < 0)
            x = -x;
        double xx = x * x;
        if (x <= 1)
            return 1.5 * xx * x - 2.5 * xx + 1;
        if (x <= 2)
            return -0.5 * xx * x + 2.5 * xx - 4 * x + 2;
        return 0;
    }
}
