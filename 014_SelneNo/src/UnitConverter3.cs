/// <summary>
/// Converts between inches and meters using the exact factor of 0.0254 meters per inch.
/// </summary>
internal static class UnitConverter3
{
    public static double InchesToMeters(double value)
    {
        return value * 0.0254;
    }

    public static double MetersToInches(double value)
    {
        return value / 0.0254;
    }
}
