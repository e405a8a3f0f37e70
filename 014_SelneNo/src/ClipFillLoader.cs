/*
 * Draws a border fill (solid color, gradient or pattern) into a pixel buffer and clips it against
 * the source alpha and a mask alpha, for inside or outside strokes. Process and ProcessTo first
 * run the GlowPixelLoader on the target pixels. The draw passes then read its source bounds and
 * alpha data. DrawInside or DrawOutside renders the fill into a temporary raster through
 * CreateColorGradientAndReadPixels and blends it in pixel by pixel. SetShowTransparency changes
 * only the inside pass, so it has to be called before Process.
 */
using System;
using SelneNo;

[Tag]
internal sealed class ClipFillLoader : IPartialArgb32PixelLoader
{
    private readonly StrokeAlignment drawType;
    private readonly GlowPixelLoader pixelLoader;
    private readonly FillDescriptor actualBorder;
    private bool showTransparency = true;
    /// <summary>
    /// Rejects every alignment other than Inside and Outside, so the draw methods never see any
    /// other value from here.
    /// </summary>
    public ClipFillLoader(FillDescriptor vacqActualBorder, StrokeAlignment drawType, double opacity)
    {
        actualBorder = vacqActualBorder;
        this.drawType = drawType;
        pixelLoader = new GlowPixelLoader(opacity, drawType);
        switch (drawType)
        {
            case StrokeAlignment.Inside:
            case StrokeAlignment.Outside:
                break;
            case StrokeAlignment.Center:
            default:
                throw new ResourceException2(StrokeAlignment.Center + " is not implemented.");
        }
    }
    /// <summary>
    /// False makes an inside pass write the full fill where the source alpha is at or below the
    /// mask, as the inside half of a center stroke needs.
    /// </summary>
    public void SetShowTransparency(bool value)
    {
        showTransparency = value;
    }
    public void Process(Rectangle targetRectangle, int[] targetPixels, Point sourceOrigin, Point borderOrigin)
    {
        // Must run before the draw pass, because DrawInside and DrawOutside index into its source
        // bounds and alpha data.
        pixelLoader.Process(targetRectangle, targetPixels, sourceOrigin, borderOrigin);
        switch (drawType)
        {
            case StrokeAlignment.Inside:
                // Source and destination are the same array, so the fill is blended in place over
                // the pixels that were just loaded.
                DrawInside(targetPixels, targetPixels);
                return;
            case StrokeAlignment.Outside:
                DrawOutside(targetPixels, targetPixels);
                return;
            case StrokeAlignment.Center:
                throw new ResourceException2(StrokeAlignment.Center + " is not implemented.");
            default:
                throw new ResourceException2(StringDecoder.DecodeString(312982387) + drawType.ToString());
        }
    }
    public void ProcessTo(Rectangle targetRectangle, int[] targetPixels, Point sourceOrigin, Point borderOrigin, int[] dest)
    {
        // The target pixels are only read as the source here; results go into dest, which is
        // indexed with the source-bounds width and so must cover the whole source-bounds area.
        pixelLoader.Process(targetRectangle, targetPixels, sourceOrigin, borderOrigin);
        switch (drawType)
        {
            case StrokeAlignment.Inside:
                DrawInside(targetPixels, dest);
                return;
            case StrokeAlignment.Outside:
                DrawOutside(targetPixels, dest);
                return;
            case StrokeAlignment.Center:
                throw new ResourceException2(StrokeAlignment.Center + " is not implemented.");
            default:
                throw new ResourceException2(StringDecoder.DecodeString(312982387) + drawType.ToString());
        }
    }
    private void DrawInside(int[] src, int[] dst)
    {
        // The fill raster covers the returned rectangle, not the source bounds, so each pixel has
        // one index into the source and another into the fill.
        var targetRectangle = CreateColorGradientAndReadPixels(pixelLoader.GetSourceBounds(), out int[] borderPixels);
        var drawRight = new ByteMixer();
        // The loop is clipped to where the fill rectangle and the source bounds overlap: X = -5
        // and Width = 20 on a source 10 wide give startX = 0 and minx = min(15, 10) = 10.
        var minx = targetRectangle.Width + targetRectangle.X < pixelLoader.GetSourceBounds().Width ? targetRectangle.Width + targetRectangle.X : pixelLoader.GetSourceBounds().Width;
        var miny = targetRectangle.Height + targetRectangle.Y < pixelLoader.GetSourceBounds().Height ? targetRectangle.Height + targetRectangle.Y : pixelLoader.GetSourceBounds().Height;
        var startX = targetRectangle.X < 0 ? 0 : targetRectangle.X;
        var startY = targetRectangle.Y < 0 ? 0 : targetRectangle.Y;

        for (var x = startX; x < minx; x++)
        {
            for (var y = startY; y < miny; y++)
            {
                var xy = y * pixelLoader.GetSourceBounds().Width + x;
                var srcAlpha = (src[xy] >> 24) & 0xff;
                // Fully transparent source pixels are skipped, so dst keeps its old value there.
                if (srcAlpha == 0)
                {
                    continue;
                }

                // Offsets by the fill rectangle origin to get the row-major index into the fill
                // raster.
                var loc = (y - targetRectangle.Y) * targetRectangle.Width + (x - targetRectangle.X);
                var borderPix = borderPixels[loc];

                var dstAlpha = pixelLoader.GetAlphaData()[xy];
                // Where the source is more opaque than the mask, the mask alpha is scaled by the
                // source alpha: mask 100 and source 200 give 100 * 200 / 255 = 78.4, truncated to
                // 78.
                if (srcAlpha > dstAlpha)
                {
                    dstAlpha = (byte) ((dstAlpha * srcAlpha) / 255.0);
                    dst[xy] = drawRight.ColorCombine(0, borderPix, dstAlpha);
                }
                else if (showTransparency)
                {
                    // Otherwise the fill is blended at the source alpha; the else branch below
                    // writes the fill pixel with its own alpha.
                    dst[xy] = drawRight.ColorCombine(0, borderPix, (byte) srcAlpha);
                }
                else
                {
                    dst[xy] = borderPix;
                }
            }
        }
    }
    private void DrawOutside(int[] src, int[] dst)
    {
        var targetRectangle = CreateColorGradientAndReadPixels(pixelLoader.GetSourceBounds(), out int[] borderPixels);
        var drawPixelsUsingMask = new ByteMixer();
        var minx = targetRectangle.Width + targetRectangle.X < pixelLoader.GetSourceBounds().Width ? targetRectangle.Width + targetRectangle.X : pixelLoader.GetSourceBounds().Width;
        var miny = targetRectangle.Height + targetRectangle.Y < pixelLoader.GetSourceBounds().Height ? targetRectangle.Height + targetRectangle.Y : pixelLoader.GetSourceBounds().Height;
        var startX = targetRectangle.X < 0 ? 0 : targetRectangle.X;
        var startY = targetRectangle.Y < 0 ? 0 : targetRectangle.Y;

        for (var x = startX; x < minx; x++)
        {
            for (var y = startY; y < miny; y++)
            {
                var xy = y * pixelLoader.GetSourceBounds().Width + x;

                // The mask alpha of this pixel, read at the same source index as src.
                var dstAlpha = pixelLoader.GetAlphaData()[xy];
                var srcAlpha = (src[xy] >> 24) & 0xff;

                // Pixels with no mask coverage, or a fully opaque source, are left unchanged in
                // dst.
                if (dstAlpha == 0 || srcAlpha == 255)
                {
                    continue;
                }

                var loc = (y - targetRectangle.Y) * targetRectangle.Width + (x - targetRectangle.X);
                var borderPix = borderPixels[loc];
                var borderAlpha = (borderPix >> 24) & 0xff;

                // A mask weaker than the fill's own alpha replaces that alpha and keeps the RGB:
                // fill 0xFF336699 under mask 0x40 becomes 0x40336699.
                if (dstAlpha < borderAlpha)
                {
                    borderPix = (borderPix & 0xffffff) | (dstAlpha << 24);
                }
                else if (srcAlpha < borderAlpha)
                {
                    // Integer math here: mask 255 and source 100 give alpha 100, and the fill is
                    // combined at 255 - 100 = 155.
                    var alpha = (byte) ((dstAlpha * srcAlpha) / 255);
                    var antiAlpha = (byte) (0xff - alpha);
                    borderPix = drawPixelsUsingMask.ColorCombine(0, borderPix, antiAlpha);
                }

                // When neither alpha is below the fill's alpha, the fill pixel is written
                // unchanged.
                dst[xy] = borderPix;
            }
        }
    }

    /// <summary>
    /// Chooses the raster rectangle: the glow result bounds by default, or the passed rectangle for
    /// a gradient fill that is not aligned with the layer. It renders the fill at that size, reads
    /// the pixels back and returns the rectangle so callers can map indexes.
    /// </summary>
    private Rectangle CreateColorGradientAndReadPixels(Rectangle targetRectangle, out int[] pixels)
    {
        var gf = actualBorder.FillType;
        var rectangle = pixelLoader.GetResultBounds();
        if (actualBorder is IGradientFill gradientFill)
        {
            rectangle = gradientFill.AlignWithLayer ? pixelLoader.GetResultBounds() : targetRectangle;
        }

        // The pixels are read before the using block ends and disposes the raster.
        using (var cg = new CachedRasterImage2(null, rectangle.Width, rectangle.Height))
        {
            IRegionInvalidator generator;
            switch (gf)
            {
                case FillKind.Color:
                    var color = ((IColoredElement) actualBorder).Color;
                    generator = new ColorFillRenderer(cg, color.ToArgb());
                    break;
                case FillKind.Gradient:
                    generator = new PixelBufferRowSaver(cg, rectangle, (IGradientFill) actualBorder);
                    break;
                case FillKind.Pattern:
                    // Pattern fills are laid out over the passed rectangle even when the raster
                    // size comes from the result bounds.
                    generator = new PatternBrushTile(cg, targetRectangle, (IPatternFill) actualBorder);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(gf));
            }

            // Renders the whole raster before it is read back.
            generator.DrawObject(cg.Bounds);
            pixels = cg.LoadArgb32Pixels(cg.Bounds);
        }

        return rectangle;
    }
}
