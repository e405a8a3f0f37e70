/*
 * Uses the palette only without transparency, paints transformed rectangles in the transparent
 * colour, and accepts a colour when there is no transparency or its top-byte alpha is nonzero.
 */
using Aspose.PSD;
using Aspose.PSD.Brushes;

internal sealed class SolidFillLayer : PaletteTransparencyRasterizer
{
    internal SolidFillLayer(int argb, RasterImage rasterImage, bool flag) : base(argb, rasterImage, flag)
    {
    }

    protected override bool UsesPalette
    {
        get
        {
            return !this.hasTransparency;
        }
    }

    protected override void ApplyPaletteTransform(Rectangle rectangle)
    {
        new Graphics(this.image).FillRectangle(new SolidBrush(Color.FromArgb(this.transparentArgb)), rectangle);
    }

    protected sealed override bool TryGetPaletteIndex(int argb, out byte alpha)
    {
        alpha = (byte)(argb >> 24);
        return !this.hasTransparency || alpha > 0;
    }
}
