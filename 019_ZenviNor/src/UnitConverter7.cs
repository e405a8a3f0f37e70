/// <summary>
/// Converts between inches and meters at exactly 0.0254 meters per inch.
/// </summary>
internal static class UnitConverter7
{
	public static double InchesToMeters(double inchesize)
	{
		return inchesize * 0.0254;
	}

	public static double MetersToInches(double metersize)
	{
		return metersize / 0.0254;
	}
}
