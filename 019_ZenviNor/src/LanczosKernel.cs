/*
 * Computes sinc(x)·sinc(x/3) for |x| below 3 and returns zero beyond, where GetValue returns that
 * same 3.
 */
using System;
internal sealed class LanczosKernel : IScalarValue
{
	public double GetValue()
	{
		return 3.0;
	}
	public double Scale(double value)
	{
		if (value < 0.0)
		{
			value = 0.0 - value;
		}
		if (value < 3.0)
		{
			return Sinc(value) * Sinc(value / 3.0);
		}
		return 0.0;
	}
	private double Sinc(double value)
	{
		// sin(πx)/(πx) is 0/0 at zero, so its limit, 1, is returned directly.
		if (value == 0.0)
		{
			return 1.0;
		}
		value *= Math.PI;
		return Math.Sin(value) / value;
	}
}
