/*
 * Wraps another partial ARGB pixel loader and, after it fills the buffer, multiplies the color
 * channels of each non-opaque pixel by that pixel's alpha.
 */
using SelneNo;

internal sealed class PremultiplyingPixelLoader : IPartialArgb32PixelLoader
{
    private readonly IPartialArgb32PixelLoader _loader;

    internal PremultiplyingPixelLoader(IPartialArgb32PixelLoader loader)
    {
        _loader = loader;
    }

    public static int Premultiply(int argb)
    {
        int alpha = (int)((uint)argb >> 24);
        int red = (int)((uint)argb >> 16) & 255;
        int green = (int)((uint)argb >> 8) & 255;
        int blue = argb & 255;
        if (alpha != 255)
        {
            if (alpha == 0)
            {
                // A fully transparent pixel becomes 0, which drops its color.
                return 0;
            }

            red = Scale(red, alpha);
            green = Scale(green, alpha);
            blue = Scale(blue, alpha);
        }

        return (alpha << 24) | (red << 16) | (green << 8) | blue;
    }

    /// <summary>
    /// Rounds value × alpha / 255 without a division. For value 200 and alpha 128, 25728 + 100 =
    /// 25828, which shifts down to 100; Scale(255, 255) gives 255.
    /// </summary>
    public static int Scale(int value, int alpha)
    {
        int product = value * alpha + 128;
        return (product + (product >> 8)) >> 8;
    }

    public void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
    {
        _loader.Process(rectangle, pixels, start, end);
        // The loop scans the whole array, not only the span from start to end.
        for (int i = 0; i < pixels.Length; i++)
        {
            if ((pixels[i] & 0xFF000000L) != 0xFF000000L)
            {
                pixels[i] = Premultiply(pixels[i]);
            }
        }
    }
}
