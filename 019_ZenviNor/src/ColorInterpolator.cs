/// <summary>
/// Bilinearly blends the 8-bit channel picked by shift from four packed pixels: each row mixes its
/// left and right channels by xFraction, then the two rows mix by yFraction, so fractions 0.5 and
/// 0.5 average all four channels.
/// </summary>
internal sealed class ColorInterpolator : RasterRegionBase
{
    private static double Interpolate(int topLeft, int bottomLeft, int topRight, int bottomRight, double yFraction, double xFraction, int shift)
    {
        byte topLeftChannel = (byte)(topLeft >> shift);
        byte bottomLeftChannel = (byte)(bottomLeft >> shift);
        byte topRightChannel = (byte)(topRight >> shift);
        byte bottomRightChannel = (byte)(bottomRight >> shift);
        return (1d - yFraction) * (topLeftChannel * (1d - xFraction) + topRightChannel * xFraction)
            + yFraction * (bottomLeftChannel * (1d - xFraction) + bottomRightChannel * xFraction);
    }
}
