/*
 * A drop-shadow filter. It paints a shadow copy of the image, blurs it with a Gaussian filter,
 * shifts it by the configured offset, and draws the original visible pixels back over it.
 * dropShadowOptions is null when the given options are not ShadowFilterOptions.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.ImageFilters.FilterOptions;

internal sealed class ShadowFilter : RegionCachingFilter
{
    private readonly ShadowFilterOptions dropShadowOptions;

    public ShadowFilter(FilterOptionsBase options)
        : base(options)
    {
        this.dropShadowOptions = options as ShadowFilterOptions;
    }

    public static void FillShadowColors(IList<int> pixels, IList<int> destination, Color color, Color background, float opacity)
    {
        int p, rgb;
        byte gray;
        int alpha;
        // Captured before color is rebuilt from its channels below.
        var isImageEmpty = color.IsEmpty;
        // Opacity scales the shadow alpha: an A of 200 with opacity 0.5 gives 100.
        color = Color.FromArgb((byte)(color.A * opacity), color.R, color.G, color.B);

        int colorArgb = color.ToArgb();
        int backgroundArgb = background.ToArgb();

        for (p = 0; p < pixels.Count; p++)
        {
            rgb = pixels[p];
            // Background pixels and fully transparent pixels leave destination unchanged.
            if (rgb == backgroundArgb)
            {
                continue;
            }

            alpha = (rgb >> 24) & 0xFF;
            if (alpha == 0)
            {
                continue;
            }

            if (isImageEmpty)
            {
                int tmpR = (rgb >> 16) & 0xFF;
                int tmpG = (rgb >> 8) & 0xFF;
                int tmpB = (rgb) & 0xFF;
                // An empty color means a gray shadow built from the pixel's luminance. For
                // example, 0xFF808080 at opacity 0.5 gives gray 128 and alpha 127, so the result
                // is 0x7F808080.
                gray = (byte)(0.2126 * tmpR + 0.7152 * tmpG + 0.0722 * tmpB);
                destination[p] = ((byte)(alpha * opacity) << 24) + (gray << 16) + (gray << 8) + gray;
            }
            else
            {
                destination[p] = colorArgb;
            }
        }
    }

    public void MergeShadowPixels(IList<int> newPixels, IList<int> pixels)
    {
        var count = newPixels.Count;

        // Copies every non-zero pixel with non-zero alpha from pixels into newPixels. The loop
        // runs to newPixels.Count, so pixels must be at least that long.
        for (var index = 0; index < count; index++)
        {
            var value = pixels[index];
            if (value != 0)
            {
                var alpha = (value >> 24) & 0xFF;
                if (alpha != 0)
                {
                    var r = (value >> 16) & 0xFF;
                    var g = (value >> 8) & 0xFF;
                    var b = value & 0xFF;
                    newPixels[index] = ((alpha << 24) + (r << 16) + (g << 8) + b);
                }
            }
        }
    }

    protected override void ProcessRows(IList<int> newPixels, IList<int> pixels)
    {
        var filterOptions = new GaussianBlurFilterOptions(dropShadowOptions.Size, dropShadowOptions.Sigma)
        {
            IgnoreAlpha = false,
            BordersProcessing = false
        };
        var filter = (RegionCachingFilter)ImageFilter.CreateFilter(filterOptions);
        filter.SetOwner(this.GetOwner());
        filter.SetBounds(this.GetBounds());
        // Reads the source from newPixels and writes the shadow into pixels, which must be an
        // int[] for the cast below.
        FillShadowColors(newPixels, pixels, dropShadowOptions.Color, dropShadowOptions.Background, dropShadowOptions.Opacity);

        var blurPixels = filter.CopyRegion(this.GetBounds(), (int[])pixels);
        foreach (PixelBlock args in blurPixels)
        {
            var iterationRectangle = args.GetBounds();
            int iterationWidth = iterationRectangle.Height;
            int iterationHeight = iterationRectangle.Width;
            int[] argsPixels = args.GetPixels();
            float width1 = dropShadowOptions.OffsetX;
            float height1 = dropShadowOptions.OffsetY;

            // Shifts the blurred block by the offset. With OffsetX 3 and OffsetY 2, the copy
            // starts at source index 0 and target index 3 plus 2 times the stride, and moves
            // stride minus 3 pixels per row for 2 fewer rows than the block has. Negative offsets
            // move the later start to the source side instead.
            int innerLoopWidth = iterationHeight - (int)Math.Abs(width1);
            int innerLoopHeight = iterationWidth - (int)Math.Abs(height1);

            int startOutY = (int)Math.Max(0, -height1);
            int startInnerY = (int)Math.Max(0, height1);
            int num = (int)Math.Max(0, -width1) + startOutY * iterationHeight;
            int num2 = (int)Math.Max(0, width1) + startInnerY * iterationHeight;
            for (int index1 = 0; index1 < innerLoopHeight; index1++)
            {
                ArrayCopier.CopyList(argsPixels, num, pixels, num2, innerLoopWidth);
                num += iterationHeight;
                num2 += iterationHeight;
            }

            // Draws the original visible pixels from newPixels back over the shifted shadow in
            // pixels.
            this.MergeShadowPixels(pixels, newPixels);
        }
    }
}
