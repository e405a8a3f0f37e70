/// <summary>
/// Applies a colour through a coverage mask onto a pixel raster.
/// </summary>
internal sealed class ImageRowCodec2
{
    /// <summary>
    /// Converts the area's top-left corner into a start index in both the raster and the mask, then
    /// blends row by row. Always returns true.
    /// </summary>
    public static bool BlendTile(PixelRaster raster, ClipSource mask, IntRect area, Color3 color)
    {
        int left = area.Left;
        int top = area.Top;
        BlendRows(raster.GetIndices(), raster.ComputeIndex(left, top), raster.GetDegree(), mask.GetData(), mask.GetIndex(left, top), mask.GetStride(), color, area.GetWidth(), area.GetHeight());
        return true;
    }

    /// <summary>
    /// Same index setup as BlendTile, but overwrites pixels instead of mixing with them.
    /// </summary>
    public static bool FillTile(PixelRaster raster, ClipSource mask, IntRect area, Color3 color)
    {
        int left = area.Left;
        int top = area.Top;
        FillRows(raster.GetIndices(), raster.ComputeIndex(left, top), raster.GetDegree(), mask.GetData(), mask.GetIndex(left, top), mask.GetStride(), color, area.GetWidth(), area.GetHeight());
        return true;
    }

    /// <summary>
    /// The do-while loops run their body before testing, so width and height must each be at least
    /// 1.
    /// </summary>
    private static void BlendRows(int[] pixels, int pixelIndex, int pixelStride, byte[] coverage, int coverageIndex, int coverageStride, Color3 color, int width, int height)
    {
        int premultiplied = ColorMath.PremultiplyArgb(color.ToArgb());
        // After each row, the index jumps to the next row's start: a stride of 100 and a width of
        // 30 skip 70 entries.
        int pixelSkip = pixelStride - width;
        int coverageSkip = coverageStride - width;

        do
        {
            int column = width;
            do
            {
                // Each coverage byte (0–255) is the blend weight of the colour against the
                // existing pixel.
                int alpha = coverage[coverageIndex++];
                pixels[pixelIndex] = ColorMath.BlendTwoPixels(premultiplied, pixels[pixelIndex], alpha);
                pixelIndex++;
            }
            while (--column != 0);

            pixelIndex += pixelSkip;
            coverageIndex += coverageSkip;
        }
        while (--height != 0);
    }

    private static void FillRows(int[] pixels, int pixelIndex, int pixelStride, byte[] coverage, int coverageIndex, int coverageStride, Color3 color, int width, int height)
    {
        // The existing pixel is never read; each output depends only on the colour and that
        // pixel's coverage.
        int premultiplied = ColorMath.PremultiplyArgb(color.ToArgb());
        int pixelSkip = pixelStride - width;
        int coverageSkip = coverageStride - width;

        do
        {
            int column = width;
            do
            {
                int alpha = coverage[coverageIndex++];
                int value = premultiplied;
                // Full coverage (255) stores the premultiplied colour unchanged. Any other value
                // passes alpha + 1, so coverage 0–254 becomes 1–255.
                if (alpha != 255)
                {
                    value = (int)ColorMath.BlendPixel((uint)value, (uint)(alpha + 1));
                }
                pixels[pixelIndex] = value;
                pixelIndex++;
            }
            while (--column != 0);

            pixelIndex += pixelSkip;
            coverageIndex += coverageSkip;
        }
        while (--height != 0);
    }
}
