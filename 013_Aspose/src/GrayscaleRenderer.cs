/*
 * Renders pixels as gray or as a flat color, runs a filter built from the placement settings, and
 * lays the filtered tiles back at an offset. The kEiFd override converts the input into output,
 * passes output through the filter, copies each tile shifted by the Left/Top offsets, and then
 * writes the visible original pixels back over the result.
 */
using System;
using System.Collections.Generic;

internal sealed class GrayscaleRenderer : ImageFilterBase
{
    private readonly PlacementSettings settings;

    public GrayscaleRenderer(ColorSpaceOptions options)
        : base(options)
    {
        // The `as` cast yields null for any other options type, and kEiFd reads this field without
        // a check, so kEiFd needs PlacementSettings.
        this.settings = options as PlacementSettings;
    }

    public static void ConvertPixelsToGray(IList<int> source, IList<int> target, ColorMap2 color, ColorMap2 skipColor, float opacity)
    {
        // The ign() flag decides which branch is used: gray from each pixel, or one flat color for
        // every pixel that is kept.
        bool grayscale = color.ign();
        color = ColorMap2.FromArgb((int)(byte)(color.GetAlpha() * opacity), color.GetRed(), color.GetGreen(), color.GetBlue());

        int fillValue = color.ToArgb(), skipValue = skipColor.ToArgb();
        for (int i = 0; i < source.Count; i++)
        {
            int pixel = source[i];
            if (pixel == skipValue)
            {
                continue;
            }

            // Target entries for pixels that match skipColor or have zero alpha are left
            // unchanged.
            int alpha = (pixel >> 24) & 255;
            if (alpha == 0)
            {
                continue;
            }

            if (grayscale)
            {
                int red = (pixel >> 16) & 255, green = (pixel >> 8) & 255, blue = pixel & 255;
                // These are the Rec. 709 luma weights; pure red (255, 0, 0) gives 54.213, which
                // truncates to 54.
                byte gray = (byte)((0.2126 * red) + (0.7152 * green) + (0.0722 * blue));
                target[i] = ((byte)(alpha * opacity) << 24) | (gray << 16) | (gray << 8) | gray;
            }
            else
            {
                target[i] = fillValue;
            }
        }
    }

    public void UnpremultiplyAlpha(IList<int> target, IList<int> source)
    {
        int count = target.Count;
        // This copies each source pixel that has nonzero alpha into target unchanged. The loop
        // runs to target.Count, so source must be at least as long as target.
        for (int i = 0; i < count; i++)
        {
            int pixel = source[i];
            if (pixel == 0)
            {
                continue;
            }

            int alpha = (pixel >> 24) & 255;
            if (alpha == 0)
            {
                continue;
            }

            int red = (pixel >> 16) & 255, green = (pixel >> 8) & 255, blue = pixel & 255;
            target[i] = (alpha << 24) | (red << 16) | (green << 8) | blue;
        }
    }

    protected override void kEiFd(IList<int> pixels, IList<int> output)
    {
        ScaledGrid grid = new ScaledGrid(this.settings.Angle(), this.settings.Scale());
        grid.d(false);
        grid.v(false);
        // Both casts throw if the grid or the returned object is not the expected type, and the
        // later `(int[])output` cast needs output to be an int array.
        ImageFilterBase filter = (ImageFilterBase)ContextSource.d((ColorSpaceOptions)grid);
        filter.lEiFd(this.lEiFd());
        filter.d(this.d());
        GrayscaleRenderer.ConvertPixelsToGray(pixels, output, this.settings.Matrix(), this.settings.DefaultMatrix, this.settings.Opacity());
        foreach (ProcessedTile tile in filter.d(this.d(), (int[])output))
        {
            int rows = tile.d().t(), stride = tile.d().c();
            int[] tilePixels = tile.lfr();
            float left = this.settings.Left(), top = this.settings.Top();
            // Negative offsets move the read start and positive offsets move the write start. With
            // stride 10, 5 rows, left 2 and top -1: 8 pixels per row, 4 rows, reading from index
            // 10 and writing from index 2.
            int rowLength = stride - (int)Math.Abs(left), rowCount = rows - (int)Math.Abs(top), sourceRow = (int)Math.Max(0, -top), targetRow = (int)Math.Max(0, top);
            int sourceIndex = (int)Math.Max(0, -left) + (sourceRow * stride), targetIndex = (int)Math.Max(0, left) + (targetRow * stride);
            for (int i = 0; i < rowCount; i++)
            {
                IntArrayChunker.B<int>(tilePixels, sourceIndex, output, targetIndex, rowLength);
                sourceIndex += stride;
                targetIndex += stride;
            }

            // This runs after every tile, so original opaque pixels cover the shifted copy.
            this.UnpremultiplyAlpha(output, pixels);
        }
    }
}
