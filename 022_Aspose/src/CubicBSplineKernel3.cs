/// <summary>
/// Resampling weight with radius 3. Negative x is mirrored, one of three cubic pieces on |x| is
/// evaluated, and zero is returned beyond 3. Weight(0) is 1, while weight(1) and weight(3) are 0.
/// </summary>
internal sealed class CubicBSplineKernel3 : ResizeFilter
{
	public CubicBSplineKernel3()
	{
		this.SetRadius(3.0);
	}
	public override double Weight(double x)
	{
		if (x < 0.0)
		{
			x = -x;
		}
		double square = x * x;
		if (x <= 1.0)
		{
			return 1.3333333333333333 * square * x - 2.3333333333333335 * square + 1.0;
		}
		if (x <= 2.0)
		{
			return -0.5833333333333334 * square * x + 3.0 * square - 4.916666666666667 * x + 2.5;
		}
		if (x <= 3.0)
		{
			return 0.08333333333333333 * square * x - 0.6666666666666666 * square + 1.75 * x - 1.5;
		}
		return 0.0;
	}
}
