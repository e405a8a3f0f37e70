/*
 * Combines a source bitmap into a rectangle of a target bitmap through a per-pixel operator, or
 * inverts that rectangle in place. Color codes and geometry kinds are wrapped in adapters that
 * supply the Combine step; DestinationInvert skips the operator and the source. Areas under 10
 * pixels go through GetPixel and SetPixel. Larger areas lock pixel buffers, and ApplyBulk works on
 * a cropped copy of the target that is drawn back afterwards.
 */
using System;
using System.Drawing;

internal static partial class PixelCompositor
{
    /// <summary>
    /// DestinationInvert ignores the source entirely, so it works even when the source is null.
    /// </summary>
    public static void ApplyColor(Bitmap2 source, Bitmap2 target, Rectangle area, ColorCode code)
    {
        if (code == ColorCode.DestinationInvert)
        {
            Invert(target, area);
            return;
        }
        Apply(source, target, area, new ColorOperatorAdapter(code));
    }

    public static void ApplyFilter(Bitmap2 source, Bitmap2 target, Rectangle area, GeometryKind kind)
    {
        Apply(source, target, area, new FilterOperatorAdapter(kind));
    }

    private static void Apply(Bitmap2 source, Bitmap2 target, Rectangle area, IPixelOperator pixelOperator)
    {
        // A null source leaves the target unchanged.
        if (source == null)
        {
            return;
        }
        if (IsSmall(area))
        {
            ApplyPerPixel(source, target, area, pixelOperator);
            return;
        }
        ApplyBulk(source, target, area, pixelOperator);
    }

    private static void ApplyBulk(Bitmap2 source, Bitmap2 target, Rectangle area, IPixelOperator pixelOperator)
    {
        using (Bitmap2 region = Crop(target, area))
        {
            PixelBuffer sourcePixels = source.LockPixels();
            PixelBuffer regionPixels = region.LockPixels();
            // Pixels are paired by linear index from each bitmap's top-left corner, and the count
            // is capped by the smaller bitmap.
            int pixelCount = Math.Min(sourcePixels.GetPixelCount(), regionPixels.GetPixelCount());
            for (int i = 0; i < pixelCount; i++)
            {
                PixelValue sourceColor = new PixelValue(sourcePixels.GetRed(i), sourcePixels.GetGreen(i), sourcePixels.GetBlue(i), sourcePixels.GetAlpha(i));
                PixelValue targetColor = new PixelValue(regionPixels.GetRed(i), regionPixels.GetGreen(i), regionPixels.GetBlue(i), regionPixels.GetAlpha(i));
                PixelValue result = pixelOperator.Combine(sourceColor, targetColor);
                regionPixels.SetPixel(i, result.GetAlpha(), result.GetRed(), result.GetGreen(), result.GetBlue());
            }
            // Buffers are released before the cropped region is drawn back into the target area.
            sourcePixels.Release();
            regionPixels.Release();
            region.DrawTo(new RectangleF(0f, 0f, area.Width, area.Height), target, area, false, false);
        }
    }

    private static void ApplyPerPixel(Bitmap2 source, Bitmap2 target, Rectangle area, IPixelOperator pixelOperator)
    {
        for (int column = 0; column < area.Width; column++)
        {
            for (int row = 0; row < area.Height; row++)
            {
                int x, y;
                // The source is read relative to its own top-left corner; only the target is
                // offset by the area origin.
                PixelValue sourceColor = new PixelValue(source.GetPixel(column, row));
                x = area.X + column;
                y = area.Y + row;
                PixelValue targetColor = new PixelValue(target.GetPixel(x, y));
                PixelValue result = pixelOperator.Combine(sourceColor, targetColor);
                target.SetPixel(x, y, result.ToArgb());
            }
        }
    }

    private static void Invert(Bitmap2 image, Rectangle area)
    {
        if (IsSmall(area))
        {
            InvertPerPixel(image, area);
            return;
        }
        InvertBulk(image, area);
    }

    /// <summary>
    /// Threshold between the per-pixel and bulk paths: 3x3 = 9 goes per pixel, 2x5 = 10 goes bulk.
    /// </summary>
    private static bool IsSmall(Rectangle area)
    {
        return area.Width * area.Height < 10;
    }

    private static void InvertBulk(Bitmap2 image, Rectangle area)
    {
        PixelBuffer pixels = image.LockPixels();
        int index;
        for (int column = 0; column < area.Width; column++)
        {
            for (int row = 0; row < area.Height; row++)
            {
                int x = area.X + column;
                // Row-major index into the whole image. For example, width 100, x 5 and y 2 give
                // 205.
                index = (area.Y + row) * image.GetWidth() + x;
                PixelValue inverted = ColorBlender.InvertColor(new PixelValue(pixels.GetRed(index), pixels.GetGreen(index), pixels.GetBlue(index), pixels.GetAlpha(index)));
                pixels.SetPixel(index, inverted.GetAlpha(), inverted.GetRed(), inverted.GetGreen(), inverted.GetBlue());
            }
        }
        pixels.Release();
    }

    private static void InvertPerPixel(Bitmap2 image, Rectangle area)
    {
        for (int column = 0; column < area.Width; column++)
        {
            for (int row = 0; row < area.Height; row++)
            {
                int x = area.X + column;
                int y = area.Y + row;
                PixelValue inverted = ColorBlender.InvertColor(new PixelValue(image.GetPixel(x, y)));
                image.SetPixel(x, y, inverted.ToArgb());
            }
        }
    }

    private static Bitmap2 Crop(Bitmap2 image, Rectangle area)
    {
        // The crop is a new bitmap the size of the area, at 72 dpi, with the target area drawn
        // into its origin.
        Bitmap2 region = new Bitmap2(area.Width, area.Height, 72f, 72f);
        image.DrawTo(area, region, new Rectangle(default(Point), area.Size), false, false);
        return region;
    }

    private sealed partial class ColorOperatorAdapter : IPixelOperator
    {
        private readonly ColorCode code;

        public ColorOperatorAdapter(ColorCode code)
        {
            this.code = code;
        }
    }

    private sealed partial class FilterOperatorAdapter : IPixelOperator
    {
        private readonly GeometryKind kind;

        public FilterOperatorAdapter(GeometryKind kind)
        {
            this.kind = kind;
        }
    }

    /// <summary>
    /// Combine receives the source and target colors of one pixel and returns the color written
    /// back to the target.
    /// </summary>
    private interface IPixelOperator
    {
        PixelValue Combine(PixelValue source, PixelValue target);
    }
}
