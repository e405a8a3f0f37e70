/*
 * Windowed sinc kernel: it returns sinc(x)·sinc(x/3) for |x| < 3 and zero outside that range.
 */
using System;

internal sealed class SincKernel : Kernel
{
	public SincKernel()
	{
		fffc(3.0);
	}

	public override double Evaluate(double x)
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

	private static double Sinc(double x)
	{
		// Near zero it returns the limit value 1 instead of computing 0 divided by 0.
		if (Math.Abs(x) > 1E-08)
		{
			x *= Math.PI;
			return Math.Sin(x) / x;
		}
		return 1.0;
	}
}
