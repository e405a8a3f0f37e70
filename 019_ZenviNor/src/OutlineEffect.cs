/*
 * Paints an inside or outside outline from a glow mask. GlowEffect first turns the source pixels
 * into a byte mask over its bounds. RenderFill then paints a color, gradient or pattern canvas,
 * and ApplyInside or ApplyOutside blend the fill into the target pixel by pixel, weighted by the
 * mask and the source alpha. FillRegion writes back into the source buffer, while ApplyTo writes
 * to a separate one.
 */
#region References

using ZenviNor;
using System;
#endregion

/// <summary>
/// Paints an outline inside or outside the filled region.
/// </summary>
[StringValue]
internal sealed class OutlineEffect : IRegionFiller
{
    private readonly LineAlignment alignment;
    /// <summary>
    /// Mask producer; it must run FillRegion before its bounds and pixel buffer are read.
    /// </summary>
    private readonly GlowEffect glow;
    private readonly ChangeNotifier4 fillSource;
    /// <summary>
    /// Default true: the inside pass scales the fill by the source alpha where that alpha does not
    /// exceed the mask.
    /// </summary>
    private bool showTransparency = true;

    /// <summary>
    /// The glow is built before the check, but only Inside and Outside pass; Center and any other
    /// value throw FormatException.
    /// </summary>
    public OutlineEffect(ChangeNotifier4 fillSource, LineAlignment alignment, double size)
    {
        this.fillSource = fillSource;
        this.alignment = alignment;
        this.glow = new GlowEffect(size, alignment);
        if (alignment != LineAlignment.Inside && alignment != LineAlignment.Outside)
        {
            throw new FormatException(ResourceStrings2.GetString(-923795009));
        }
    }

    /// <summary>
    /// False makes an inside pass write the full fill where the source alpha is at or below the
    /// mask, as the inside half of a center outline needs.
    /// </summary>
    public void SetShowTransparency(bool value)
    {
        this.showTransparency = value;
    }

    public void FillRegion(Rectangle area, int[] pixels, Point source, Point destination)
    {
        // Runs the glow first so the mask matches these pixels. Source and target are the same
        // buffer here.
        this.glow.FillRegion(area, pixels, source, destination);
        switch (this.alignment)
        {
            case LineAlignment.Inside:
                this.ApplyInside(pixels, pixels);
                return;
            case LineAlignment.Outside:
                this.ApplyOutside(pixels, pixels);
                return;
            case LineAlignment.Center:
                throw new FormatException(ResourceStrings2.GetString(-923795009));
        }

        throw new FormatException(ResourceStrings2.GetString(-923795199) + this.alignment.ToString());
    }

    public void ApplyTo(Rectangle area, int[] pixels, Point source, Point destination, int[] target)
    {
        // Same as FillRegion, except the blended result goes to target while pixels keep their
        // input.
        this.glow.FillRegion(area, pixels, source, destination);
        switch (this.alignment)
        {
            case LineAlignment.Inside:
                this.ApplyInside(pixels, target);
                return;
            case LineAlignment.Outside:
                this.ApplyOutside(pixels, target);
                return;
            case LineAlignment.Center:
                throw new FormatException(ResourceStrings2.GetString(-923795009));
        }

        throw new FormatException(ResourceStrings2.GetString(-923795199) + this.alignment.ToString());
    }

    /// <summary>
    /// Visits only pixels where the fill canvas and the glow bounds overlap, and skips fully
    /// transparent source pixels.
    /// </summary>
    private void ApplyInside(int[] source, int[] target)
    {
        int[] fill;
        Rectangle fillBounds = this.RenderFill(this.glow.GetBounds(), out fill);
        PixelMixer mixer = new PixelMixer();
        Rectangle bounds = this.glow.GetBounds();
        byte[] mask = this.glow.GetPixelBuffer();

        int right = fillBounds.Width + fillBounds.X;
        if (right > bounds.Width)
        {
            right = bounds.Width;
        }

        int bottom = fillBounds.Height + fillBounds.Y;
        if (bottom > bounds.Height)
        {
            bottom = bounds.Height;
        }

        int left = fillBounds.X < 0 ? 0 : fillBounds.X;
        int top = fillBounds.Y < 0 ? 0 : fillBounds.Y;
        for (int x = left; x < right; x++)
        {
            for (int y = top; y < bottom; y++)
            {
                int index = y * bounds.Width + x;
                // Shifts before masking, so the top byte is read as 0–255 even when the int is
                // negative.
                int alpha = source[index] >> 24 & 255;
                if (alpha != 0)
                {
                    // The fill canvas has its own origin, so its index is taken relative to
                    // fillBounds, while index is relative to the glow bounds.
                    int fillIndex = (y - fillBounds.Y) * fillBounds.Width + (x - fillBounds.X);
                    int color = fill[fillIndex];
                    byte strength = mask[index];
                    // Where the source is more opaque than the mask, the mask is scaled by the
                    // alpha; e.g. mask 100 and alpha 200 give 100·200/255 ≈ 78.
                    if (alpha > strength)
                    {
                        strength = (byte)(strength * alpha / 255d);
                        target[index] = mixer.Blend(0, color, strength);
                    }
                    else if (this.showTransparency)
                    {
                        target[index] = mixer.Blend(0, color, (byte)alpha);
                    }
                    else
                    {
                        target[index] = color;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Paints only where the mask is non-zero and the source is not fully opaque, leaving solid
    /// interior pixels untouched.
    /// </summary>
    private void ApplyOutside(int[] source, int[] target)
    {
        PixelMixer mixer = new PixelMixer();
        int[] fill;
        Rectangle fillBounds = this.RenderFill(this.glow.GetBounds(), out fill);
        Rectangle bounds = this.glow.GetBounds();
        byte[] mask = this.glow.GetPixelBuffer();

        int right = fillBounds.Width + fillBounds.X;
        if (right > bounds.Width)
        {
            right = bounds.Width;
        }

        int bottom = fillBounds.Height + fillBounds.Y;
        if (bottom > bounds.Height)
        {
            bottom = bounds.Height;
        }

        int left = fillBounds.X < 0 ? 0 : fillBounds.X;
        int top = fillBounds.Y < 0 ? 0 : fillBounds.Y;
        for (int x = left; x < right; x++)
        {
            for (int y = top; y < bottom; y++)
            {
                int index = y * bounds.Width + x;
                byte strength = mask[index];
                int alpha = source[index] >> 24 & 255;
                if (strength != 0 && alpha != 255)
                {
                    int fillIndex = (y - fillBounds.Y) * fillBounds.Width + (x - fillBounds.X);
                    int color = fill[fillIndex];
                    int fillAlpha = color >> 24 & 255;
                    // A mask weaker than the fill's alpha becomes the alpha; e.g. a fill alpha of
                    // 255 with mask 128 gives alpha 128.
                    if (strength < fillAlpha)
                    {
                        color = color & 0x00FFFFFF | strength << 24;
                    }
                    else if (alpha < fillAlpha)
                    {
                        // Otherwise, over partly opaque source, the fill is weakened by the
                        // covered share; e.g. mask 255 and alpha 100 give covered 100 and visible
                        // 155.
                        byte covered = (byte)(strength * alpha / 255);
                        byte visible = (byte)(255 - covered);
                        color = mixer.Blend(0, color, visible);
                    }

                    target[index] = color;
                }
            }
        }
    }

    /// <summary>
    /// The canvas covers the glow's expanded bounds, or just area when the fill is a style marked
    /// not visible. The pixels and the bounds they cover are returned together.
    /// </summary>
    private Rectangle RenderFill(Rectangle area, out int[] pixels)
    {
        PaintType paintType = this.fillSource.GetSource();
        Rectangle bounds = this.glow.GetExpandedBounds();
        IGraphicStyle style = this.fillSource as IGraphicStyle;
        if (style != null)
        {
            bounds = style.IsVisible() ? this.glow.GetExpandedBounds() : area;
        }

        LazyImageSource canvas = new LazyImageSource(null, bounds.Width, bounds.Height);
        using (canvas)
        {
            IBoundsAware filler;
            switch (paintType)
            {
                case PaintType.Color:
                    Color color = ((IStrokeColored)this.fillSource).GetColor();
                    filler = new FillOperation(canvas, color.ToArgb());
                    break;
                case PaintType.Gradient:
                    filler = new PixelRenderer(canvas, bounds, (IGraphicStyle)this.fillSource);
                    break;
                case PaintType.Pattern:
                    // Patterns are laid out over area, not over the canvas bounds.
                    filler = new TiledPatternFill(canvas, area, (IPageOptions)this.fillSource);
                    break;
                default:
                    // Any paint type other than color, gradient or pattern throws
                    // ArgumentOutOfRangeException.
                    throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923794704));
            }

            filler.SetBounds(canvas.GetBounds());
            pixels = canvas.ReadPixels(canvas.GetBounds());
        }

        return bounds;
    }
}
