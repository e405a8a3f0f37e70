using System;

/// <summary>
/// Angle conversion helpers.
/// </summary>
internal static class AngleConverter
{
	/// <summary>
	/// Converts angle in degrees to radians.
	/// </summary>
	public static double DegreesToRadians(double angleInDeg)
	{
		// Example: 180 degrees gives π.
		return (Math.PI / 180.0) * angleInDeg;
	}

	/// <summary>
	/// Converts angle in radians to degrees.
	/// </summary>
	public static double RadiansToDegrees(double angleInRads)
	{
		// Example: π gives 180 degrees.
		return (180.0 / Math.PI) * angleInRads;
	}
}
