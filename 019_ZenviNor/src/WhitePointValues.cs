/// <summary>
/// Returns the CurveTables knot and weight arrays as the primary and secondary references.
/// </summary>
internal sealed class WhitePointValues
{
	public static double[ ] GetPrimaryReference()
	{
		return CurveTables.CurveKnots;
	}

	public static double[ ] GetSecondaryReference()
	{
		return CurveTables.CurveWeights;
	}
}
