/*
 * Abstract base that replaces non-transparent pixels in a raster image region with palette-coded
 * values and estimates 4 bytes per pixel. SetRegion optionally turns on palette auto-adjustment
 * and then either calls the subclass's palette transform or runs ReplaceTransparentPixels.
 * ReplaceTransparentPixels loads ARGB pixels and rewrites those that TryGetPaletteIndex maps to an
 * index. It saves the pixels back only if something changed. The constructor splits the
 * transparent color into its four channel bytes once.
 */
using System;
using Aspose.PSD;

internal abstract class PaletteTransparencyRasterizer : IBufferEstimator, IRegionSetter, IInfoHolder
{
    readonly protected bool hasTransparency;

    readonly protected RasterImage image;

    readonly protected int transparentArgb;

    readonly byte transparentAlpha;

    readonly byte transparentRed;

    readonly byte transparentGreen;

    readonly byte transparentBlue;

    readonly bool adjustPalette;

    internal PaletteTransparencyRasterizer(int color, RasterImage image, bool adjustPalette)
    {
        this.transparentArgb = color;
        // For 0x80FF0000, alpha is 0x80, red is 0xFF, and green and blue are 0.
        this.transparentAlpha = (byte)(color >> 24);
        this.transparentRed = (byte)(color >> 16);
        this.transparentGreen = (byte)(color >> 8);
        this.transparentBlue = (byte)color;

        this.image = image;

        this.adjustPalette = adjustPalette;

        // Transparency is read from the container when it is a raster image; otherwise it is read
        // from the image itself.
        if (image.Container is RasterImage rasterImage)
        {
            hasTransparency = rasterImage.HasTransparentColor || rasterImage.HasAlpha;
        }
        else
        {
            hasTransparency = image.HasTransparentColor || image.HasAlpha;
        }
    }

    public BlockKind Options
    {
        get
        {
            return this.image.jli();
        }

        set
        {
            // Setting this property always throws.
            throw new NotSupportedException(StringTable.DecodeString(2109576177));
        }
    }

    public ulong EstimateBytes(Rectangle rectangle)
    {
        // For a 100 by 10 region, this gives 10 × 100 × 4 = 4000 bytes.
        return (ulong)rectangle.Height * EstimateStride(rectangle);
    }

    public ulong EstimateStride(Rectangle rectangle)
    {
        return (ulong)rectangle.Width * this.GetRequiredBytes();
    }

    public ulong GetRequiredBytes()
    {
        return 4;
    }

    public void SetRegion(Rectangle rectangle)
    {
        if (this.adjustPalette)
        {
            this.image.AutoAdjustPalette = true;
        }

        if (this.UsesPalette())
        {
            this.ApplyPaletteTransform(rectangle);
        }
        else
        {
            this.ReplaceTransparentPixels(rectangle);
        }
    }

    protected void ReplaceTransparentPixels(Rectangle sourceRectangle)
    {
        var index = 0;
        int[] data = this.image.LoadArgb32Pixels(sourceRectangle);
        int length = data.Length;
        bool copyCurrent = false;
        bool needSave = false, used = false;
        int position = 0;
        int height = sourceRectangle.Height, width = sourceRectangle.Width;
        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                index = j + position;
                int color = data[index];
                // Pixels equal to the transparent color, and pixels inside a run already judged to
                // have no palette index, are left as they are and reset copyCurrent.
                if (color != this.transparentArgb && !used)
                {
                    if (copyCurrent)
                    {
                        // Inside a run of identical colors, each later pixel copies the value
                        // already written for the previous one, so the run needs only one palette
                        // lookup. For example, three equal pixels with index 5 call WritePixel
                        // once and are then copied twice.
                        copyCurrent = index + 1 < length && color == data[index + 1];
                        data[index] = data[index - 1];
                        continue;
                    }

                    if (this.TryGetPaletteIndex(data[index], out byte oldColorIndex))
                    {
                        copyCurrent = index + 1 < length && color == data[index + 1];
                        this.WritePixel(data, index, oldColorIndex);
                        needSave = true;
                        continue;
                    }

                    // A color with no palette index marks the rest of its run as used, so the
                    // following identical pixels are skipped without more lookups.
                    used = index + 1 < length && color == data[index + 1];
                    continue;
                }

                if (used)
                {
                    used = index + 1 < length && color == data[index + 1];
                }

                copyCurrent = false;
            }

            // Rows are contiguous in the array, so position holds the index of the current row's
            // first pixel; runs can continue across row boundaries.
            position += width;
        }

        if (needSave)
        {
            this.image.SaveArgb32Pixels(sourceRectangle, data);
        }
    }

    protected abstract bool UsesPalette();

    protected abstract void ApplyPaletteTransform(Rectangle rectangle);

    void WritePixel(int[] data, int index, byte oldColorIndex)
    {
        // When the index equals the transparent alpha, the pixel becomes exactly the transparent
        // color; otherwise the index goes into the alpha byte beside the transparent color's RGB.
        // For example, with 0x00FFFFFF and index 7, the pixel becomes 0x07FFFFFF.
        if (oldColorIndex == this.transparentAlpha)
        {
            data[index] = this.transparentArgb;
        }
        else
        {
            data[index] = (oldColorIndex << 24) | (this.transparentRed << 16) | (this.transparentGreen << 8) | this.transparentBlue;
        }
    }

    protected abstract bool TryGetPaletteIndex(int currentARGB, out byte oldColorIndex);
}
