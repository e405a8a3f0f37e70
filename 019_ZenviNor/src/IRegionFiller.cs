/*
 * Fills a rectangular region with int pixels, from a source point to a destination point.
 */
using ZenviNor;

internal interface IRegionFiller
{
    void FillRegion(Rectangle bounds, int[] pixels, Point source, Point destination);
}
