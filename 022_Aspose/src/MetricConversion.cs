/// <summary>
/// Converts lengths between inches and meters using exactly 0.0254 meters per inch.
/// </summary>
internal static class MetricConversion
{
    public static double InchesToMeters(double inches)
    {
        return inches * 0.0254;
    }

    public static double MetersToInches(double meters)
    {
        return meters / 0.0254;
    }
}
