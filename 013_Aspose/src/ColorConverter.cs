/*
 * Averages three packed color channels into a gray level, the real part of a Complex.
 */
using System.Numerics;

internal static class ColorConverter
{
    public static Complex ToGrayscale(int color)
    {
        return new Complex((byte)(((color >> 16 & 255) + (color >> 8 & 255) + (color >> 0 & 255)) / 3), 0);
    }

    public static Complex ToGrayscale(long color)
    {
        // Channels here are 16 bits wide.
        return new Complex((ushort)(((color >> 32 & 65535) + (color >> 16 & 65535) + (color >> 0 & 65535)) / 3), 0);
    }
}
