/*
 * Reports floating-point region bounds, and fills colours from a source region into a target
 * region.
 */
using Aspose.PSD;

internal interface IRegionMeasurer {
    RectangleF GetRegionBounds();
    void FillRegion(Color[] colors, RectangleF sourceRegion, RectangleF targetRegion);
}
