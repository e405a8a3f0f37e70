/// <summary>
/// Piecewise cubic weight of distance, with support 3 and zero beyond it.
/// </summary>
internal sealed class CubicKernel : ResampleFilter2
{
    public CubicKernel()
    {
        this.SetSupport(3.0);
    }

    public override double Evaluate(double distance)
    {
        if (distance < 0.0)
        {
            distance = -distance;
        }
        double squared = distance * distance;
        // Works on the absolute distance. The weight is 1 at 0 and 0 at 1, 2 and 3, so
        // neighbouring pieces meet.
        if (distance <= 1.0)
        {
            return 1.3333333730697632 * squared * distance - 2.3333332538604736 * squared + 1.0;
        }
        if (distance <= 2.0)
        {
            return -0.5833333134651184 * squared * distance + 3.0 * squared - 4.916666507720947 * distance + 2.5;
        }
        if (distance <= 3.0)
        {
            return 0.0833333358168602 * squared * distance - 0.6666666865348816 * squared + 1.75 * distance - 1.5;
        }
        return 0.0;
    }
}
