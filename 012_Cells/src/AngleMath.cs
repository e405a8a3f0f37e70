/*
 * Converts angles between degrees and radians using the factor π/180.
 */
using System;

internal struct AngleMath
{
	internal static double ToRadians(double value)
	{
		return 0.017453292519943295 * value;
	}

	internal static double ToDegrees(double value)
	{
		return 180.0 * value / Math.PI;
	}
}
