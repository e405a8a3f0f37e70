/// <summary>
/// Converts between inches and meters using the exact factor of 0.0254 meters per inch.
/// </summary>
internal static class UnitConverter2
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
