/// <summary>
/// Converts between inches and meters at 0.0254 m per inch; 10 in gives 0.254 m.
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
