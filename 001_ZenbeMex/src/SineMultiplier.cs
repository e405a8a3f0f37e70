/*
 * Returns x times the sine of angle, after converting angle with UnitConverter.ToRadians.
 */
using System;

internal sealed class SineMultiplier : IBinaryFunction
{
	public SineMultiplier() : base()
	{
	}

	public double Apply(double x, double angle)
	{
		angle = UnitConverter.ToRadians(angle);
		return x * Math.Sin(angle);
	}
}
