/*
 * Cubic B-spline weight: 2/3 at distance 0, 1/6 at distance 1, and 0 at distance 2 and beyond.
 */
using System;

internal sealed class BSplineKernel : ResampleKernel
{
	public BSplineKernel()
	{
		this.d(2 / 1.0);
	}

	public override double Weight(double d)
	{
		if (d < 0)
		{
			d = -d;
		}

		if (d < 1)
		{
			var d2 = d * d;
			return (0.5 * d2 * d - d2 + (2 / 3f));
		}
		if (d < 2)
		{
			d = (2 - d);
			return Math.Pow(d, 3) / 6.0;
		}
		return 0.0;
	}
}
