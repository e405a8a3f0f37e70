/// <summary>
/// Resize filter whose weight is a piecewise cubic in |x|, with the radius set to 2.
/// </summary>
internal sealed class CubicBSplineKernel : ResizeFilter
{
    public CubicBSplineKernel()
    {
        SetRadius(2);
    }

    /// <summary>
    /// Weight(0) is 5.3333/6, about 0.889; both pieces give about 0.0556 at 1, and the curve
    /// reaches 0 at 2.
    /// </summary>
    public override double Weight(double x)
    {
        if (x < 0)
            x = -x;

        double squared = x * x;
        if (x < 1)
        {
            x = (7 * (x * squared) + -12 * squared + 5.3333333333333333333333333333333) / 6;
            return x;
        }

        if (x < 2)
        {
            x = (-2.3333333333333333333333333333333 * (x * squared) + 12 * squared +
                 -20 * x + 10.666666666666666666666666666667) / 6;
            return x;
        }

        return 0;
    }
}
