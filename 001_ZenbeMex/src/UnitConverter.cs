internal static class UnitConverter
{
    internal static float ToPoints(int metaPixels, float hainside)
    {
        // Scales by hainside over 2048, computed in float: 1024 meta pixels at 12 gives 6 points.
        return metaPixels * hainside/2048;
    }
}
