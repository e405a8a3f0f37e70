/*
 * Converts angles between degrees and radians by multiplying by π/180 or 180/π.
 */
using System;

internal static class AngleConverter
{
    public static double ToRadians(double x)
    {
        return (Math.PI / 180) * x;
    }

    public static double ToDegrees(double x)
    {
        return (180 / Math.PI) * x;
    }
}
