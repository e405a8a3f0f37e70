/*
 * Runs ImagePixelOps.ApplyGamma with the stored alpha, beta and gamma on each pixel row the base
 * processor supplies, and on palette images replaces the palette with an adjusted copy produced
 * through PaletteUtils.CopyPalette.
 */
using System.Collections.Generic;
using SelneNo;

internal sealed class ColorAdjustmentFilter : ArgbPixelProcessor2
{
private readonly float _alpha;
private readonly float _beta;
private readonly float _gamma;
public ColorAdjustmentFilter(RasterImage img, Rectangle rect, float alpha, float beta, float gamma) : base(img, rect)
{
_gamma = gamma;
_beta = beta;
_alpha = alpha;
}
protected override void ProcessPixels(ResultProvider<IEnumerable<PixelRow>> rows)
{
foreach (var pixelRow in rows.Invoke())
{
ImagePixelOps.ApplyGamma(pixelRow.GetPixels(), _alpha, _beta, _gamma);
}
}
protected override void ProcessPalette()
{
var palette = GetRasterImage().Palette;
GetRasterImage().Palette = PaletteUtils.CopyPalette(
palette,
colors =>
{
ImagePixelOps.ApplyGamma(colors, _alpha, _beta, _gamma);
});
}
}
