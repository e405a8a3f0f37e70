/*
 * Applies ImageProcessing.AdjustContrast with the factor fixed at construction. It adjusts each
 * pixel segment that the base class's row callback supplies, or, for a paletted image, the palette
 * entries, which are then set on the image as a new palette.
 */
using System.Collections.Generic;

internal sealed class PaletteAdjustFilter : PaletteOperationBase
{
    private readonly float factor;

    /// <summary>
    /// Initializes a new instance of the <see cref="PaletteAdjustFilter"/> class.
    /// </summary>
    /// <param name="imageDecoder">The image.</param>
    /// <param name="rect">Client rectangle.</param>
    /// <param name="f">The adjustment factor.</param>
    public PaletteAdjustFilter(Aspose.PSD.RasterImage imageDecoder, Aspose.PSD.Rectangle rect, float f)
        : base(imageDecoder, rect)
    {
        this.factor = f;
    }

    protected override void ApplyToRows(Provider<IEnumerable<ColorEntry>> getSamplesFunc)
    {
        foreach (ColorEntry segment in getSamplesFunc.Invoke())
        {
            ImageProcessing.AdjustContrast(segment.GetPixels(), this.factor);
        }
    }

    protected override void ApplyToPalette()
    {
        Aspose.PSD.IColorPalette palette = this.GetDecoder().GetColorPalette();
        // An image without a palette is left untouched here.
        if (palette == null)
        {
            return;
        }

        var pal = palette.Argb32Entries;
        ImageProcessing.AdjustContrast(pal, this.factor);
        this.GetDecoder().SetColorPalette(new Aspose.PSD.ColorPalette(pal));
    }
}
