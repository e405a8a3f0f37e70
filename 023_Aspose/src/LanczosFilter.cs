/*
 * Lanczos kernel with a fixed radius of three: sinc(x)·sinc(x/3) for |x| below 3, zero beyond,
 * with sinc(0) taken as 1.
 */
using System;

internal sealed class LanczosFilter : FilterBase
{
	public LanczosFilter() {
	}

	public double Radius
	{
		get
		{
			return 3.0;
		}
	}

	public double Evaluate(double x)
	{
		if (x < 0.0)
		{
			x = 0.0 - x;
		}

		if (x < 3.0)
		{
			return Sinc(x) * Sinc(x / 3.0);
		}

		return 0.0;
	}

	private double Sinc(double x)
	{
		if (x == 0.0)
		{
			return 1.0;
		}

		x *= Math.PI;
		return Math.Sin(x) / x;
	}
}
