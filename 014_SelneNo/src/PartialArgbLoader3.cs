/*
 * Multiplies or replaces the alpha channel of packed ARGB32 pixels using a byte mask placed by a
 * rectangle. The constructors build the mask from an image segment, from a raw byte array, or from
 * the alpha bytes of pixels loaded from another source. Process walks each requested pixel and
 * takes the mask byte inside the mask rectangle or a fallback alpha outside it. It then hands that
 * byte to the chosen combiner, and ApplyAlphaMask does the same lookup on a plain byte buffer.
 */
using SelneNo;

internal sealed class PartialArgbLoader3 : IPartialArgb32PixelLoader
{
    internal delegate int PixelCombiner(int pixel, byte alpha);
    private readonly PartialArgbLoader3.PixelCombiner combiner;

    /// <summary>
    /// Alpha used outside the mask rectangle; the byte-array and loader constructors set it to
    /// zero, so those pixels become fully transparent.
    /// </summary>
    private readonly byte defaultAlpha;
    private readonly byte[] alphaMask;
    private readonly Rectangle maskBounds;

    /// <summary>
    /// A null segment or one with empty bounds leaves every field at its default, so combiner stays
    /// null and Process and ApplyAlphaMask do nothing.
    /// </summary>
    public PartialArgbLoader3(ImageSegment segment, Rectangle area, bool keepAreaOrigin = false)
    { if (segment != null)
        {
            Rectangle bounds;
            if (!(((bounds = (segment.GetBounds())).IsEmpty)))
            {
                // Shifts the segment rectangle into coordinates relative to area: bounds at
                // (30,40) with area at (10,10) gives a mask at (20,30) of the segment's size.
                maskBounds = new Rectangle((bounds.Left - area.Left), (bounds.Top - area.Top), bounds.Width, (segment.GetBounds()).Height);
                if (keepAreaOrigin)
                    { maskBounds.Location = new Point(area.Left, area.Top); }
                defaultAlpha = segment.GetDefaultColor();
                combiner = SelectCombiner(segment.GetFlags());
                alphaMask = segment.GetImageData();
            } }
    }

    public PartialArgbLoader3(byte[] mask, Rectangle bounds)
    {
        maskBounds = bounds;
        combiner = ScaleAlpha;

        defaultAlpha = 0;
        alphaMask = mask;
    }

    public PartialArgbLoader3(IRasterImageArgb32PixelLoader source, Rectangle bounds)
    {
        var collector = new PartialArgb32Loader2();
        maskBounds = bounds;
        source.LoadPartialArgb32Pixels(
            bounds,
            collector);

        combiner = ScaleAlpha;

        defaultAlpha = 0;
        alphaMask = ExtractAlpha(collector.GetPixels());
    }

    public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
    {
        // combiner is tested first, so an instance whose segment left the fields unset never reads
        // the null alphaMask.
        if ((combiner != null) && (alphaMask.Length != 0))
            { CombinePixels(pixels, pixelsRectangle, alphaMask, maskBounds, defaultAlpha, combiner); }
    }

    public void ApplyAlphaMask(Rectangle area, byte[] values)
    {
        byte[] mask = alphaMask;
        Rectangle bounds = maskBounds;
        byte fallback = defaultAlpha;
        if ((combiner == null) || (bounds.IsEmpty))
            { return; }
        Rectangle overlap = Rectangle.Intersect(bounds, area);
        for (int x = area.Left; x < area.Right; x++)
        {
            for (int y = area.Top; y < area.Bottom; y++)
            {
                // Row-major index into values: with area at (10,20) and width 4, pixel (12,21)
                // maps to 2 + 1*4 = 6.
                int index = (x - area.Left) + ((y - area.Top) * (area.Width));
                byte alpha;
                if ((x < overlap.Left) || (x >= overlap.Right) || (y < overlap.Top) || (y >= overlap.Bottom))
                    { alpha = fallback; }
                else
                    {
                        int maskIndex = (x - bounds.Left) + ((y - bounds.Top) * (bounds.Width));
                        alpha = mask[maskIndex];
                    }

                // Scales the stored byte by alpha/255: a value of 200 with alpha 128 becomes
                // 25600/255 = 100.
                values[index] = (byte)((alpha * (values[index])) / 255);
            }
        }
    }

    private static byte[] ExtractAlpha(int[] pixels)
    {
        byte[] result = new byte[(pixels.Length)];
        for (int i = 0; i < (pixels.Length); i++)
        {
            // The byte cast keeps the top byte of the packed pixel, which is its alpha.
            result[i] = (byte)((pixels[i]) >> 24);
        }

        return result;
    }

    private static void CombinePixels(int[] pixels, Rectangle area, byte[] mask, Rectangle bounds, byte fallback, PartialArgbLoader3.PixelCombiner combine)
    {
        if (bounds.IsEmpty)
            { return; }
        Rectangle overlap = Rectangle.Intersect(bounds, area);
        for (int x = area.Left; x < area.Right; x++)
        {
            for (int y = area.Top; y < area.Bottom; y++)
            {
                int index = (x - area.Left) + ((y - area.Top) * (area.Width));
                byte alpha;
                // Pixels outside the intersection of mask and area take the fallback alpha; inside
                // it, the mask is indexed from its own top-left corner.
                if ((x < overlap.Left) || (x >= overlap.Right) || (y < overlap.Top) || (y >= overlap.Bottom))
                    { alpha = fallback; }
                else
                {
                    int maskIndex = (x - bounds.Left) + ((y - bounds.Top) * (bounds.Width));
                    alpha = mask[maskIndex];
                }

                pixels[index] = combine(pixels[index], alpha);
            }
        }
    }

    /// <summary>
    /// Rgb8 segments overwrite alpha with the mask byte; every other format multiplies the existing
    /// alpha by it.
    /// </summary>
    private static PartialArgbLoader3.PixelCombiner SelectCombiner(PixelFormat2 format)
        => format == PixelFormat2.Rgb8
            ? new PixelCombiner(SetAlpha)
            : new PixelCombiner(ScaleAlpha);

    /// <summary>
    /// Pixel alpha 200 with mask 128 gives 128*200/255 = 100 as the new alpha, while the colour
    /// bytes pass through unchanged.
    /// </summary>
    private static int ScaleAlpha(int pixel, byte alpha)
        => (byte)(alpha * (pixel >> 24 & 0xff) / 255) << 24 | (byte)(pixel >> 16) << 16 | (byte)(pixel >> 8) << 8 | (byte)pixel;

    private static int SetAlpha(int pixel, byte alpha)
        => alpha << 24 | (byte)(pixel >> 16) << 16 | (byte)(pixel >> 8) << 8 | (byte)pixel;
}
