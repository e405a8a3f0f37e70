/*
 * Lanczos kernel of radius 3: sinc(x) times sinc(x/3), and zero at or beyond distance 3.
 */
using System;

internal sealed class SincKernel : FilterBase
{
	public SincKernel()
	{
		base.d(3.0);
	}

	public override double Evaluate(double x)
	{
		if (x < 0.0)
		{
			x = -x;
		}

		if (x < 3.0)
		{
			return SincKernel.Sinc(x) * SincKernel.Sinc(x / 3.0);
		}

		return 0;
	}

	private static double Sinc(double x)
	{
		// Near zero, returns the limit 1 instead of dividing by zero.
		if (Math.Abs(x) > 1.0E-08)
		{
			x *= Math.PI;
			return Math.Sin(x) / x;
		}
		return 1.0;
	}
}
