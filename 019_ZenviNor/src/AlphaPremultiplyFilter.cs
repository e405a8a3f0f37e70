/// <summary>
/// Premultiplies the color channels of filled pixels by their alpha.
/// </summary>
internal sealed class AlphaPremultiplyFilter : IRegionFiller
{
    /// <summary>
    /// The filler that writes the pixels, which are then premultiplied.
    /// </summary>
    private readonly IRegionFiller innerFiller;

    internal AlphaPremultiplyFilter(IRegionFiller innerFiller)
    {
        this.innerFiller = innerFiller;
    }

    public void FillRegion(ZenviNor.Rectangle area, int[] pixels, ZenviNor.Point start, ZenviNor.Point end)
    {
        // The inner filler must run first so the loop below works on its output.
        this.innerFiller.FillRegion(area, pixels, start, end);
        // The loop visits every element of the array, not only the pixels inside area, and skips
        // fully opaque pixels because premultiplying them changes nothing.
        for (int i = 0; i < pixels.Length; i++)
        {
            if ((pixels[i] & 0xFF000000L) != 0xFF000000L)
            {
                pixels[i] = Premultiply(pixels[i]);
            }
        }
    }

    public static int Premultiply(int argb)
    {
        int alpha = (int)((uint)argb >> 24);
        int red = (argb >> 16) & 255;
        int green = (argb >> 8) & 255;
        int blue = argb & 255;
        if (alpha != 255)
        {
            if (alpha == 0)
            {
                // Fully transparent pixels become 0, which also clears their color channels.
                return 0;
            }

            red = MultiplyChannel(red, alpha);
            green = MultiplyChannel(green, alpha);
            blue = MultiplyChannel(blue, alpha);
        }

        return alpha << 24 | red << 16 | green << 8 | blue;
    }

    public static int MultiplyChannel(int value, int alpha)
    {
        // Divides by 255 with rounding using only shifts: for value 255 and alpha 128, product is
        // 32768, adding product >> 8 gives 32896, and 32896 >> 8 gives 128.
        int product = value * alpha + 128;
        return (product + (product >> 8)) >> 8;
    }
}
