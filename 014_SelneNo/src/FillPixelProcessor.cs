/// <summary>
/// Rewrites pixels of a raster image within a rectangle using a configured ARGB colour. The entry
/// method with the generated name can turn on the image's palette auto-adjust. It then either lets
/// the subclass handle the rectangle itself or runs ApplyFill. ApplyFill loads the ARGB32 pixels,
/// asks the subclass through TryGetReplacement which pixels to rewrite and with what alpha, and
/// saves the pixels back only if any changed. Buffer sizes are reported at 4 bytes per pixel.
/// </summary>
internal abstract class FillPixelProcessor : IPixelRowSink, IRegionInvalidator, IPixelSource
{
    /// <summary>
    /// True when the containing raster image, or this image itself if it has no raster container,
    /// has a transparent colour or alpha.
    /// </summary>
    protected readonly bool HasTransparency;
    protected readonly SelneNo.RasterImage Image;
    protected readonly int TransparentColorArgb;
    private readonly byte colorAlpha;
    private readonly byte colorRed;
    private readonly byte colorGreen;
    private readonly byte colorBlue;
    private readonly bool autoAdjustPalette;
    protected abstract bool CanProcessDirectly();

    protected abstract void ProcessRegion(SelneNo.Rectangle rectangle);

    protected abstract bool TryGetReplacement(int argb, out byte alpha);

    internal FillPixelProcessor(int transparentColorArgb, SelneNo.RasterImage image, bool autoAdjustPalette)
    {
        this.TransparentColorArgb = transparentColorArgb;
        // The ARGB colour is split into bytes so WriteReplacement can keep its RGB while using a
        // different alpha.
        this.colorAlpha = (byte)(transparentColorArgb >> 24);
        this.colorRed = (byte)(transparentColorArgb >> 16);
        this.colorGreen = (byte)(transparentColorArgb >> 8);
        this.colorBlue = (byte)transparentColorArgb;
        this.Image = image;
        this.autoAdjustPalette = autoAdjustPalette;
        var container = (SelneNo.RasterImage)(image.Container as SelneNo.RasterImage);
        if (container != (SelneNo.RasterImage)null)
            this.HasTransparency = (container.HasTransparentColor || container.HasAlpha);
        else
            this.HasTransparency = (image.HasTransparentColor || image.HasAlpha);
    }

    /// <summary>
    /// Read-only in practice: the getter returns the image's buffer pool and the setter throws.
    /// </summary>
    public BufferPool2 MemoryMgr
    {
        get
        {
            var self = this;
            return self.Image.cwen();
        }

        set
        {
            throw new System.NotSupportedException();
        }
    }

    public ulong GetBufferSize(SelneNo.Rectangle rectangle)
    {
        // Height times the row size; e.g. a 10×3 rectangle gives 3 × 40 = 120 bytes.
        var size = rectangle.Height * ((long)(this.GetRowByteCount(rectangle)));
        return (ulong)(size);
    }

    public ulong GetRowByteCount(SelneNo.Rectangle rectangle)
    {
        var size = rectangle.Width * ((long)(this.GetBytesPerPixel()));
        return (ulong)(size);
    }

    public ulong GetBytesPerPixel()
    {
        return 4;
    }

    /// <summary>
    /// The palette flag is set before any pixel is touched, so it applies whichever path runs.
    /// </summary>
    public void __ncde202f9ef21f9d6f31775b1(SelneNo.Rectangle rectangle)
    {
        if (this.autoAdjustPalette) { this.Image.AutoAdjustPalette = true; }
        if (this.CanProcessDirectly())
        {
            this.ProcessRegion(rectangle);
        }
        else
        {
            this.ApplyFill(rectangle);
        }
    }

    protected void ApplyFill(SelneNo.Rectangle rectangle)
    {
        var pixels = this.Image.LoadArgb32Pixels(rectangle);
        var length = pixels.Length;
        // Three flags drive a scan in linear order, so runs continue across row ends. matchingRun
        // skips repeats of a pixel the subclass declined, substituting copies the previously
        // written value into repeats of a replaced pixel, and a pixel equal to the configured
        // colour clears substituting. E.g. for P, P, P, T with P replaceable, the first P gets the
        // replacement, the next two copy it without asking the subclass again, and T resets
        // substituting.
        var substituting = false;
        var matchingRun = false;
        var changed = false;
        var width = rectangle.Width;
        var height = rectangle.Height;
        int x;
        for (int y = 0, rowStart = 0; y < height; ++y, rowStart += width)
        {
            for (x = 0; x < width; ++x)
            {
                var index = x + rowStart;
                var pixel = pixels[index];
                if (pixel != this.TransparentColorArgb && !matchingRun)
                {
                    if (substituting)
                    {
                        substituting = ((index + 1 < length) && (pixel == pixels[index + 1])); // When the previous substitution changes the current pixel, we may need to compare the current pixel with the next one.
                        pixels[index] = pixels[index - 1]; // Replace the pixel with a previously substituted color (default transparent) to keep a logical pattern.
                    }
                    else
                    {
                        byte replacementAlpha;
                        if (this.TryGetReplacement(pixels[index], out replacementAlpha))
                        {
                            substituting = ((index + 1 < length) && (pixel == pixels[index + 1])); // When the current substitution changes the current pixel, we need compare the current pixel wi the next one.
                            this.WriteReplacement(pixels, index, replacementAlpha);
                            changed = true;
                        }
                        else
                        {
                            matchingRun = ((index + 1 < length) && (pixel == pixels[index + 1])); // Compare the current pixel with the next one.
                        }
                    }
                }
                else
                {
                    if (matchingRun)
                    {
                        matchingRun = ((index + 1 < length) && (pixel == pixels[index + 1])); // Compare the current pixel with the next one.
                    }

                    substituting = false; // Reset "previous substitution changes the current pixel" marker.
                }
            }
        }

        // changed is set only on a TryGetReplacement hit, and copied substitutions only follow
        // such a hit, so an image with no hits is never written back.
        if (changed)
        {
            this.Image.SaveArgb32Pixels(rectangle, pixels);
        }
    }

    /// <summary>
    /// The output always keeps the configured colour's RGB and only the alpha can differ; e.g.
    /// colour 0xFFFFFFFF with alpha 0 yields 0x00FFFFFF.
    /// </summary>
    private void WriteReplacement(int[] pixels, int index, byte alpha)
    {
        if (alpha != this.colorAlpha)
        {
            pixels[index] = (alpha << 24) | ((int)this.colorRed << 16) | ((int)this.colorGreen << 8) | this.colorBlue;
        }
        else
        {
            pixels[index] = this.TransparentColorArgb;
        }
    }
}
