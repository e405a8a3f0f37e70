/// <summary>
/// Takes a rectangle of 32-bit pixels: the region, its pixels row by row, and the two points its callers
/// pass with it (the region's top-left and bottom-right corners where they give them).
/// </summary>
internal interface IRegionMapper
{
    void MapRegion(ImageRegion region, int[] pixels, Extent first, Extent second);
}
