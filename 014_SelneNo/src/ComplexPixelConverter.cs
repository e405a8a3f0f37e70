/*
 * Turns packed pixels into complex values: the integer mean of three colour channels, with zero as
 * the second part.
 */
using SelneNo.ImageFilters;

internal static class ComplexPixelConverter
{
    public static ComplexUtils.Complex ToComplexFromRgb(int color)
    {
        // Bits above 23 are ignored; 0xFF8040 gives 447/3 = 149.
        return new ComplexUtils.Complex(((((color >> 16) & 255) + ((color >> 8) & 255) + ((color) & 255)) / 3), 0);
    }

    public static ComplexUtils.Complex ToComplexFromRgb48(long color)
    {
        return new ComplexUtils.Complex(((((ulong)color >> 32) & 65535) + (((ulong)color >> 16) & 65535) + (((ulong)color) & 65535)) / 3, 0);
    }
}
