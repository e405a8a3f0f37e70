/// <summary>
/// A symmetric piecewise cubic filter kernel with support 3. It evaluates |x| with three cubic
/// pieces on [0,1], (1,2] and (2,3], and returns zero beyond 3. Tracing the coefficients gives 1 at
/// x = 0 and 0 at x = 1, 2 and 3.
/// </summary>
internal sealed class CubicKernel2 : Kernel
{
    public CubicKernel2()
    {
        SetSupport(3.0);
    }

    public override double Evaluate(double x)
    {
        if (x < 0.0)
        {
            x = 0.0 - x;
        }

        double num = x * x;
        if (x <= 1.0)
        {
            return 1.3333333730697632 * num * x + -2.3333332538604736 * num + 1.0;
        }

        if (x <= 2.0)
        {
            return -0.5833333134651184 * num * x + 3.0 * num + -4.916666507720947 * x + 2.5;
        }

        if (x <= 3.0)
        {
            return 0.0833333358168602 * num * x + -0.6666666865348816 * num + 1.75 * x + -1.5;
        }

        return 0.0;
    }
}
