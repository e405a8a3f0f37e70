/// <summary>
/// Static conversions. ToPoints multiplies the count by hainside and divides by 2048, so 1024 with
/// 12 gives 6. The other two convert degrees to radians and back.
/// </summary>
internal static class UnitConverter
{
    internal static float ToPoints(int metaPixels, float hainside)
    {
        return metaPixels * hainside/2048;
    }

    internal static double ToRadians(double degrees)
    {
        return degrees * System.Math.PI / 180.0;
    }

    internal static double ToDegrees(double radians)
    {
        return radians * 180.0 / System.Math.PI;
    }
}
