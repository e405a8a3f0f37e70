/*
 * Base for processors that rewrite the pixels of a raster region as the transparent color with a
 * chosen alpha. Process picks either the subclass's bulk path or the pixel-by-pixel path here. On
 * that path, TryConvertPixel supplies an alpha byte per pixel and SetPixelAlpha writes it with the
 * transparent color's RGB. Runs of identical pixels are converted once, pixels are written back
 * only if any changed, and size queries report 4 bytes per pixel.
 */
using System;
using SelneNo;

internal abstract class TransparentColorProcessor : IRectangleStatistics, IPixelSource, IDisposableRaster
{
    protected readonly bool hasTransparency;
    protected readonly RasterImage image;
    protected readonly int transparentColor;
    private readonly byte transparentAlpha;
    private readonly byte transparentRed;
    private readonly byte transparentGreen;
    private readonly byte transparentBlue;
    private readonly bool autoAdjustPalette;
    protected abstract bool SupportsBulkProcessing();
    protected abstract void ProcessBulk(Rectangle area);
    protected abstract bool TryConvertPixel(int pixel, out byte index);
    internal TransparentColorProcessor(int transparentColor, RasterImage image, bool autoAdjustPalette)
    {
        this.transparentColor = transparentColor;
        // transparentColor is split as ARGB from the high byte down, so 0x80FF0000 gives alpha
        // 0x80, red 0xFF, and green and blue 0.
        this.transparentAlpha = (byte)(transparentColor >> 24);
        this.transparentRed = (byte)(transparentColor >> 16);
        this.transparentGreen = (byte)(transparentColor >> 8);
        this.transparentBlue = (byte)transparentColor;
        this.image = image;
        this.autoAdjustPalette = autoAdjustPalette;
        // When the image sits in a RasterImage container, hasTransparency comes from the container
        // instead of the image.
        var container = image.Container as RasterImage;
        if (container != null)
        {
            this.hasTransparency = container.HasTransparentColor || container.HasAlpha;
        }
        else
        {
            this.hasTransparency = image.HasTransparentColor || image.HasAlpha;
        }
    }
    public MemoryTracker Palette
    {
        get
        {
            return image.dobu();
        }
        set
        {
            throw new System.NotSupportedException(StringTable.GetString(1522896696));
        }
    }
    /// <summary>
    /// For example, a 10 by 3 rectangle gives 3 * (10 * 4) = 120. The ulong cast keeps the products
    /// out of int range.
    /// </summary>
    public ulong GetRectangleSize(Rectangle bounds)
    {
        return (ulong)bounds.Height * GetRectangleOffset(bounds);
    }
    public ulong GetRectangleOffset(Rectangle bounds)
    {
        return (ulong)bounds.Width * GetTotalSize();
    }
    public ulong GetTotalSize()
    {
        return 4;
    }
    public void Process(Rectangle bounds)
    {
        if (this.autoAdjustPalette)
        {
            image.AutoAdjustPalette = true;
        }
        if (this.SupportsBulkProcessing())
        {
            ProcessBulk(bounds);
        }
        else
        {
            ProcessPixelByPixel(bounds);
        }
    }
    protected void ProcessPixelByPixel(Rectangle bounds)
    {
        var argb32Pixels = this.image.LoadArgb32Pixels(bounds);
        var length = argb32Pixels.Length;
        bool last = false;
        bool adj = false;
        bool altered = false;
        int bufferY = 0;
        int bufferWidth = bounds.Width;
        int bufferHeight = bounds.Height;
        for (int y = 0; y < bufferHeight; y++)
        {
            for (int x = 0; x < bufferWidth; x++)
            {
                int index = x + bufferY;
                int sourcePixel = argb32Pixels[index];
                // The index is row-major. The condition skips pixels already equal to
                // transparentColor and pixels in a run whose first conversion failed.
                if ((sourcePixel != this.transparentColor) && !last)
                {
                    // adj means the previous pixel was converted and had this same original value,
                    // so its converted result is copied instead of calling TryConvertPixel again.
                    // The look-ahead compares original values, since the next pixel has not been
                    // rewritten yet, and a run can continue across a row end because the array is
                    // contiguous.
                    if (adj)
                    {
                        adj = index + 1 < length && sourcePixel == argb32Pixels[index + 1];
                        argb32Pixels[index] = argb32Pixels[index - 1];
                    }
                    else
                    {
                        byte num2;
                        if (this.TryConvertPixel(argb32Pixels[index], out num2))
                        {
                            adj = index + 1 < length && sourcePixel == argb32Pixels[index + 1];
                            this.SetPixelAlpha(argb32Pixels, index, num2);
                            altered = true;
                        }
                        else
                        {
                            // A failed conversion marks the following equal pixels to be skipped
                            // without another attempt.
                            last = index + 1 < length && sourcePixel == argb32Pixels[index + 1];
                        }
                    }
                }
                else
                {
                    if (last)
                    {
                        last = index + 1 < length && sourcePixel == argb32Pixels[index + 1];
                    }
                    adj = false;
                }
            }
            bufferY += bufferWidth;
        }
        if (altered)
        {
            image.SaveArgb32Pixels(bounds, argb32Pixels);
        }
    }

    /// <summary>
    /// Keeps transparentColor itself when d equals its own alpha; otherwise combines d with the
    /// transparent RGB, not with the source pixel's RGB. For example, transparentColor 0x00FFFFFF
    /// with d 0x40 gives 0x40FFFFFF.
    /// </summary>
    private void SetPixelAlpha(int[] p, int i, byte d)
    {
        if (d == this.transparentAlpha)
        {
            p[i] = this.transparentColor;
        }
        else
        {
            p[i] = ((d << 24) | (this.transparentRed << 16) | (this.transparentGreen << 8) | this.transparentBlue);
        }
    }
}
