/*
 * Converts between inches and meters at 0.0254 meters per inch; for example, 10 inches is 0.254
 * meters.
 */
using System.Numerics;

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
