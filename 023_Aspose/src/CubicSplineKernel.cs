/*
 * Cubic B-spline kernel with support 2, symmetric in x: Evaluate(0) gives 2/3, Evaluate(1) gives
 * 1/6, and the result is 0 from 2 outward.
 */
using System;

internal sealed class CubicSplineKernel : ResampleFilter2
{
	public CubicSplineKernel()
	{
		SetSupport(2.0);
	}

	public override double Evaluate(double x)
	{
		if (x < 0.0)
		{
			x = 0.0 - x;
		}
		if (x < 1.0)
		{
			double square = x * x;
			return 0.5 * square * x - square + (2f / 3f);
		}
		if (x < 2.0)
		{
			x = 2.0 - x;
			return Math.Pow(x, 3.0) / 6.0;
		}
		return 0.0;
	}
}
