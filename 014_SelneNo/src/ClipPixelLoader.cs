/*
 * Paints a colour, gradient or pattern fill from fillSource into a pixel block, clipped inside or
 * outside the shape by an outline mask. Each Process call first runs OutlinePixelLoader over the
 * pixels to build its mask and bounds. ApplyInside or ApplyOutside then renders the fill through
 * CreateFill and combines it with the source alpha pixel by pixel. Results go back into the same
 * array or into a destination with the same layout. Only Inside and Outside modes get past the
 * constructor, and showTransparency affects only the inside pass.
 */
using System;
using SelneNo;

[Label]
internal sealed class ClipPixelLoader : IPartialArgb32PixelLoader
{
    private readonly ClipMode clipMode;

    private readonly OutlinePixelLoader outline;

    private readonly ObservableItem fillSource;

    private bool showTransparency = true;

    public ClipPixelLoader(ObservableItem fillSource, ClipMode clipMode, double width)
    {
        this.fillSource = fillSource;
        this.clipMode = clipMode;
        outline = new OutlinePixelLoader(width, clipMode);
        // Returning here is the only way out without an exception. Any other mode, Center
        // included, throws after the outline loader has already been built.
        switch (clipMode)
        {
            case ClipMode.Inside:
            case ClipMode.Outside:
                return;
        }
        throw new PsdFormatException2(StringTable.GetString(1522736432));
    }

    /// <summary>
    /// False makes an inside pass write the full fill where the source alpha is at or below the
    /// mask, as the inside half of a center stroke needs.
    /// </summary>
    public void SetShowTransparency(bool value)
    {
        showTransparency = value;
    }

    /// <summary>
    /// Works in place: the outline loader runs on the pixels first, then the clip pass writes fill
    /// values back into the same array.
    /// </summary>
    public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
    {
        outline.Process(pixelsRectangle, pixels, start, end);
        ClipMode mode = clipMode;
        switch (mode)
        {
            case ClipMode.Inside:
                {
                    ApplyInside(pixels, pixels);
                    break;
                }

            case ClipMode.Outside:
                {
                    ApplyOutside(pixels, pixels);
                    break;
                }

            case ClipMode.Center:
                {
                    throw new PsdFormatException2(StringTable.GetString(1522736432));
                }

            default:
                {
                    throw new PsdFormatException2(StringTable.GetString(1522736550) + clipMode.ToString());
                }
        }
    }

    /// <summary>
    /// Leaves pixels as the alpha source and writes results into destination, which must be indexed
    /// the same way, with the dirty width as row stride.
    /// </summary>
    public void ProcessInto(Rectangle pixelsRectangle, int[] pixels, Point start, Point end, int[] destination)
    {
        outline.Process(pixelsRectangle, pixels, start, end);
        ClipMode mode = clipMode;
        switch (mode)
        {
            case ClipMode.Inside:
                {
                    ApplyInside(pixels, destination);
                    break;
                }

            case ClipMode.Outside:
                {
                    ApplyOutside(pixels, destination);
                    break;
                }

            case ClipMode.Center:
                {
                    throw new PsdFormatException2(StringTable.GetString(1522736432));
                }

            default:
                {
                    throw new PsdFormatException2(StringTable.GetString(1522736550) + clipMode.ToString());
                }
        }
    }

    private void ApplyInside(int[] source, int[] destination)
    {
        int[] fillPixels;
        Rectangle fillBounds = CreateFill(outline.GetDirtyBounds(), out fillPixels);
        AlphaBlender2 blender = new AlphaBlender2();

        // Clamps the fill's right and bottom edges to the block size and its left and top to zero,
        // so index and fillIndex stay in range. Example: fill X -5 with width 30 over a dirty
        // width of 20 visits x from 0 to 19.
        int right = fillBounds.Width + fillBounds.X;
        if (right > outline.GetDirtyBounds().Width)
        {
            right = outline.GetDirtyBounds().Width;
        }

        int bottom = fillBounds.Height + fillBounds.Y;
        if (bottom > outline.GetDirtyBounds().Height)
        {
            bottom = outline.GetDirtyBounds().Height;
        }

        int left = fillBounds.X < 0 ? 0 : fillBounds.X;
        int top = fillBounds.Y < 0 ? 0 : fillBounds.Y;
        for (int x = left; x < right; x++)
        {
            for (int y = top; y < bottom; y++)
            {
                // The block uses the dirty bounds' width as row stride, while the fill uses its
                // own width, offset by the fill origin.
                int index = y * outline.GetDirtyBounds().Width + x;
                int alpha = source[index] >> 24 & 255;
                // Fully transparent source pixels are skipped and keep their current destination
                // value.
                if (alpha != 0)
                {
                    int fillIndex = (y - fillBounds.Y) * fillBounds.Width + (x - fillBounds.X);
                    int fillColor = fillPixels[fillIndex];
                    byte mask = outline.GetMask()[index];
                    // Where the shape is more opaque than the mask, the mask is scaled by the
                    // source alpha before it goes to blender.adxx as the fill weight. Example:
                    // mask 100 and alpha 200 give 100*200/255 = 78.
                    if (alpha > mask)
                    {
                        mask = (byte)(mask * alpha / 255d);
                        destination[index] = blender.adxx(0, fillColor, mask);
                    }
                    else if (showTransparency)
                    {
                        destination[index] = blender.adxx(0, fillColor, (byte)alpha);
                    }
                    else
                    {
                        destination[index] = fillColor;
                    }
                }
            }
        }
    }

    private void ApplyOutside(int[] source, int[] destination)
    {
        AlphaBlender2 blender = new AlphaBlender2();
        int[] fillPixels;
        Rectangle fillBounds = CreateFill(outline.GetDirtyBounds(), out fillPixels);

        int right = fillBounds.Width + fillBounds.X;
        if (right > outline.GetDirtyBounds().Width)
        {
            right = outline.GetDirtyBounds().Width;
        }

        int bottom = fillBounds.Height + fillBounds.Y;
        if (bottom > outline.GetDirtyBounds().Height)
        {
            bottom = outline.GetDirtyBounds().Height;
        }

        int left = fillBounds.X < 0 ? 0 : fillBounds.X;
        int top = fillBounds.Y < 0 ? 0 : fillBounds.Y;
        for (int x = left; x < right; x++)
        {
            for (int y = top; y < bottom; y++)
            {
                int index = y * outline.GetDirtyBounds().Width + x;
                byte mask = outline.GetMask()[index];
                int alpha = source[index] >> 24 & 255;
                // Only pixels under the mask that are not fully opaque in the source are written;
                // all others keep their destination value.
                if (mask != 0 && alpha != 255)
                {
                    int fillIndex = (y - fillBounds.Y) * fillBounds.Width + (x - fillBounds.X);
                    int color = fillPixels[fillIndex];
                    int fillAlpha = color >> 24 & 255;
                    // A mask below the fill alpha replaces the fill's alpha byte, so mask 80 over
                    // fill alpha 255 gives alpha 80. A source alpha below the fill alpha passes
                    // 255 - mask*alpha/255 to adxx, so mask 255 and alpha 100 give 155. Otherwise
                    // the fill colour is written unchanged.
                    if (mask < fillAlpha)
                    {
                        color = color & 16777215 | mask << 24;
                    }
                    else if (alpha < fillAlpha)
                    {
                        byte weight = (byte)(mask * alpha / 255);
                        byte inverseWeight = (byte)(255 - weight);
                        color = blender.adxx(0, color, inverseWeight);
                    }

                    destination[index] = color;
                }
            }
        }
    }

    private Rectangle CreateFill(Rectangle bounds, out int[] pixels)
    {
        // Fill bounds default to the outline's full bounds. An IStyledObject source uses the full
        // bounds when GetFlag1 is true and the passed dirty bounds otherwise.
        FillKind kind = fillSource.GetPolicy();
        Rectangle fillBounds = outline.GetFullBounds();
        IStyledObject styled = fillSource as IStyledObject;
        if (styled != null)
        {
            fillBounds = styled.GetFlag1() ? outline.GetFullBounds() : bounds;
        }

        // The scratch raster is filled, read back into the out array and disposed in the finally
        // block, even when a filler throws.
        CachedRasterImage image = new CachedRasterImage(null, fillBounds.Width, fillBounds.Height);
        try
        {
            IPixelSource filler;
            switch (kind)
            {
                // Each case casts fillSource to the interface its kind needs, so a mismatched
                // source throws InvalidCastException. Patterns are laid out over the dirty bounds
                // and gradients over fillBounds.
                case FillKind.Color:
                    Color color = ((IColorStyled)fillSource).GetColor();
                    filler = new SolidColorFill(image, color.ToArgb());
                    break;
                case FillKind.Gradient:
                    filler = new PixelSurfaceWriter(image, fillBounds, (IStyledObject)fillSource);
                    break;
                case FillKind.Pattern:
                    filler = new ResizedPixelBuffer((IArgbPixelWriter)image, bounds, (IPictureSettings)fillSource);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(StringTable.GetString(1522736241));
            }

            filler.qmf(image.Bounds);
            pixels = image.LoadArgb32Pixels(image.Bounds);
        }
        finally
        {
            ((IDisposable)image).Dispose();
        }

        return fillBounds;
    }
}
