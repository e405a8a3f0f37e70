/// <summary>
/// Computes a symmetric piecewise-cubic resampling weight from |x|, with cubic pieces on 0–1, 1–2
/// and 2–3 and weight 0 beyond 3; at x=0 it gives 1, and at x=1 it gives 4/3 − 7/3 + 1 = 0.
/// </summary>
internal sealed class BicubicFilter : FilterBase
{
    public BicubicFilter()
    {
        this.d(3d);
    }

    public override double ComputeWeight(double x)
    {
        if (x < 0d)
        {
            x = -x;
        }

        var num = x * x;

        if (x <= 1d)
        {
            return (float)(4d / 3) * num * x - (float)(7d / 3) * num + 1d;
        }

        if (x <= 2d)
        {
            return -(float)(7d / 12) * num * x + 3d * num - (float)(59d / 12) * x + (float)(5d / 2);
        }

        if (x <= 3)
        {
            return (float)(1d / 12) * num * x - (float)(2d / 3) * num + (float)(7d / 4) * x - (float)(3d / 2);
        }

        return 0d;
    }
}
