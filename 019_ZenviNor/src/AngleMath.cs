/// <summary>
/// Converts angles between degrees and radians.
/// </summary>
internal static class AngleMath
{
    public static double ToRadians(double degrees)
    {
        // Pi / 180.
        return 0.017453292519943295 * degrees;
    }

    public static double ToDegrees(double radians)
    {
        // 180 / pi.
        return 57.29577951308232 * radians;
    }
}
