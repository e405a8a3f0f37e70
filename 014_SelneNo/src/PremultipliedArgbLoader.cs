/*
 * Wraps another partial ARGB loader: Process lets it fill the pixel array, then rewrites each
 * pixel that isn't fully opaque as premultiplied ARGB in place.
 */
using System.Runtime.CompilerServices;
using SelneNo;

internal sealed class PremultipliedArgbLoader : IPartialArgb32PixelLoader
{
    private readonly IPartialArgb32PixelLoader inner;

    internal PremultipliedArgbLoader(IPartialArgb32PixelLoader loader)
    {
        this.inner = loader;
    }

    /// <summary>
    /// Convert not pre-multiplied color to pre-multiplied color, preserving ARGB order.
    /// </summary>
    public static int PremultiplyPixel(int color)
    {
        // The unsigned shift keeps alpha in 0–255 for negative ints, where >> would sign-extend.
        int a = (color >>> 24);
        int r = (color >> 16) & 0xFF;
        int g = (color >> 8) & 0xFF;
        int b = color & 0xFF;

        if (a != 255)
        {
            // Fully transparent pixels become 0, clearing the color channels too.
            if (a == 0)
            {
                return 0;
            }

            r = ScaleChannel(r, a);
            g = ScaleChannel(g, a);
            b = ScaleChannel(b, a);
        }

        return (a << 24) | (r << 16) | (g << 8) | b;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int ScaleChannel(int value, int alpha)
    {
        // Computes round(value * alpha / 255) without division, e.g. 255 and 128 give 32768, then
        // 32896 >> 8 = 128.
        int result = value * alpha + 128;
        int pixelValue = (result + (result >> 8)) >> 8;
        return pixelValue;
    }

    /// <summary>
    /// Processes the image.
    /// </summary>
    /// <param name="bounds">The bounds.</param>
    /// <param name="values">The values.</param>
    /// <param name="pointsPerInch">The points per inch.</param>
    /// <param name="imageResolution">The image resolution.</param>
    public void Process(Rectangle bounds, int[] values, Point pointsPerInch, Point imageResolution)
    {
        this.inner.Process(bounds, values, pointsPerInch, imageResolution);

        for (int i = 0; i < values.Length; i++)
        {
            uint color = 0x0;
            // Opaque pixels are skipped because PremultiplyPixel returns them unchanged anyway.
            if ((values[i] & 0xFF000000) != 0xFF000000)
            {
                color = (uint)PremultiplyPixel(values[i]);

                values[i] = (int)color;
            }
        }
    }
}
