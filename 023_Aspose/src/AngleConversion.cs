/// <summary>
/// Scales the input by one of two fixed factors, one the reciprocal of the other, to convert
/// between degree and radian values.
/// </summary>
internal static class AngleConversion
{
    public static double ToRadians(double degrees)
    {
        return 0.017453292519943295 * degrees;
    }

    public static double ToDegrees(double radians)
    {
        return 57.29577951308232 * radians;
    }
}
