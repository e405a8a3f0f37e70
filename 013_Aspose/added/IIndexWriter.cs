/// <summary>
/// Takes the packed pixels of a region, given with the region's first and end corners.
/// </summary>
internal interface IIndexWriter
{
    void WriteIndices(BlockRegion region, int[] indices, ColorBuffer start, ColorBuffer end);
}
