/*
 * Holds an empty marker class, an edge detector and a color-key adjuster. EdgeDetector reads an
 * area's ARGB pixels and takes a Sobel gradient over the blue byte of each 3×3 neighborhood. It
 * stretches the results toward 0..255 and saves them to the target's same area.
 * PaletteColorAdjuster applies its color to every block of pixel indices, then to the palette if
 * one exists.
 */
using System;
using System.Collections.Generic;

using SelneNo;

[Label]
internal sealed class UnusedMarker
{
}

internal sealed class EdgeDetector { 
    public static void Detect(RasterImage source, RasterImage target, Rectangle area) {
        int targetIndex, sourceIndex;
        int[] pixels;
        
        // Border pixels are skipped: x runs from 1 to Width-2 and y from 1 to Height-2, so a 5×4
        // area processes x 1..3 and y 1..2. Border results stay 0.
        int left=1;
        int top=1;
        int right = left+area.Width - 2;
        int bottom = top+area.Height - 2;
        int stride;
        stride = area.Width;
        int topLeft, topRight, bottomLeft, bottomRight, value;
        int width = area.Width;
        // Adding two at each row end steps past the right border pixel and the next row's left
        // border pixel.
        int sourceSkip=2;int targetSkip=2;
        pixels = source.LoadArgb32Pixels(area);

        int[] result = new int[area.Width * area.Height];
        sourceIndex = area.Width * top + left;
        targetIndex = area.Width * top + left;
        int max = 0;
        for (int y = top; y < bottom; y++) {
            for (int x = left; x < right; x++) {
                topLeft = pixels[sourceIndex - stride - 1] & 0xff;
                topRight = pixels[sourceIndex - stride + 1] & 0xff;
                bottomLeft = pixels[sourceIndex + stride - 1] & 0xff;
                bottomRight = pixels[sourceIndex + stride + 1] & 0xff;
                int upper = pixels[sourceIndex - stride] & 0xff;
                int lower = pixels[sourceIndex + stride] & 0xff;
                int next = pixels[sourceIndex + 1] & 0xff;
                int previous = pixels[sourceIndex - 1] & 0xff;
                // The first term is the vertical gradient and the second the horizontal one. For a
                // left column of 0 and a right column of 255, the second term is 255+255+2×255 =
                // 1020, which is clamped to 255.
                var sum= Math.Abs(topLeft + topRight - bottomLeft - bottomRight + 2 * (upper - lower)) + Math.Abs(topRight + bottomRight - topLeft - bottomLeft + 2 * (next - previous));
                var magnitude = Math.Min(255, sum);
                if (magnitude > max) {
                    max = magnitude;
                }
                result[targetIndex] = Color.FromArgb(magnitude, magnitude, magnitude).ToArgb();
                sourceIndex++; targetIndex++;
            }

            sourceIndex += sourceSkip;
            targetIndex += targetSkip;
        }
        
        // Stretching applies only when max is between 1 and 254. For max 100, scale is 2.55, so
        // gray 40 becomes 102; a flat area (max 0) stays 0.
        if (max != 255 && max > 0) {
            double scale = (double) 255/max;
            // The index restarts at row 1. Adding 1 per row skips the left border, and
            // targetSkip-1 at each row end skips the right one.
            targetIndex = width;
            for (int y = top; y < bottom; y++) {
                targetIndex += 1;
                for (int x = left; x < right; x++) {
                    int gray = result[targetIndex] & 0xff;
                    value = (int) (scale*gray);
                    result[targetIndex] = Color.FromArgb(value, value, value).ToArgb();
                    targetIndex++;
                }

                targetIndex += targetSkip - 1;
            }
        }
        // The whole area is saved, borders included.
        target.SaveArgb32Pixels(area, result);
    }
}

internal sealed class PaletteColorAdjuster : PartialRasterProcessor {
    private readonly int colorKey;
    public PaletteColorAdjuster(RasterImage image, Rectangle area, int colorKey) : base(image, area) {
        this.colorKey = colorKey;
    }

    protected override void ProcessPixels(ValueFactory<IEnumerable<BoundedIndices>> pixels) {
        foreach (var block in pixels.Invoke()) {
             PixelEffects.ApplyColor(block.GetIndices(), colorKey);
        }
    }

    protected override void OnComplete() {
        var palette = GetRasterImage().GetPalette();
        // Images without a palette skip this step; otherwise the palette entries are colored and
        // set back as a new ColorPalette.
        if (palette!=null) {
            var colors = palette.Argb32Entries;
            PixelEffects.ApplyColor(colors, colorKey);
            GetRasterImage().SetPalette(new ColorPalette(colors));
        }
    }
}
