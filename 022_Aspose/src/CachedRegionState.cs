/*
 * Groups a validity flag, a region rectangle, a pixel buffer and a size.
 */
using Aspose.PSD;

internal sealed class CachedRegionState
{
    private bool isValid;
    private Rectangle region;
    private RegionPixelBuffer buffer;
    private Size size;
}
