/*
 * Runs ImagePixelOps.AdjustContrast with one stored factor over a region of a raster image. Pixel
 * rows are adjusted row by row, and palette images get a replacement palette whose colours go
 * through the same call.
 */
using System.Collections.Generic;
using SelneNo;

internal sealed class PaletteScaleFilter : ArgbPixelProcessor2
{
    private readonly float factor;

    public PaletteScaleFilter(RasterImage image, Rectangle area, float factor)
        : base(image, area)
    {
        this.factor = factor;
    }

    protected override void ProcessPixels(ResultProvider<IEnumerable<PixelRow>> rows)
    {
        foreach (PixelRow row in rows.Invoke())
        {
            ImagePixelOps.AdjustContrast(row.GetPixels(), this.factor);
        }
    }

    protected override void ProcessPalette()
    {
        RasterImage image = this.GetRasterImage();
        // The image's palette is reassigned to the result of CopyPalette, which is given
        // AdjustPaletteColors as its colour callback.
        image.Palette = PaletteUtils.CopyPalette(this.GetRasterImage().Palette, this.AdjustPaletteColors);
    }

    private void AdjustPaletteColors(int[] colors)
    {
        ImagePixelOps.AdjustContrast(colors, this.factor);
    }
}
