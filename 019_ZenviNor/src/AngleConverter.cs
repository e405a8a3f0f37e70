/// <summary>
/// Converts angles between radians and degrees by scaling with 180 and pi.
/// </summary>
internal static class AngleConverter
{
	public static double RadiansToDegrees(double value)
	{
		return value * 180.0 / 3.1415926535897931;
	}

	public static double DegreesToRadians(double value)
	{
		return value * 3.1415926535897931 / 180.0;
	}
}
