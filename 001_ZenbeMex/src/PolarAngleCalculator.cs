using System;

/// <summary>
/// Computes the polar angle of a point.
/// </summary>
internal sealed class PolarAngleCalculator : IBinaryFunction
{
	/// <param name="dx">X-coordinate.</param>
	/// <param name="dy">Y-coordinate.</param>
	public double Apply(double dx, double dy)
	{
		// Atan2 takes y first; the result runs from -180 to 180 degrees, e.g. (0, 1) gives 90.
		return UnitConverter.ToDegrees(Math.Atan2(dy, dx));
	}
}
