/*
 * Converts a pixel to a complex number whose real part is the truncated mean of its three color
 * channels, for example (10 + 20 + 31) / 3 = 20.
 */
using SelneNo.ImageFilters.ComplexUtils;

internal static class PixelToComplexConverter
{
    public static Complex ColorToComplex(int argb)
    {
        int sum = (argb >> 16 & 255) + (argb >> 8 & 255);
        return new Complex((byte)((sum + (argb & 255)) / 3), 0d);
    }

    public static Complex ColorToComplexWide(long argb)
    {
        long sum = (argb >> 32 & 65535L) + (argb >> 16 & 65535L);
        return new Complex((ushort)((sum + (argb & 65535L)) / 3L), 0d);
    }
}
