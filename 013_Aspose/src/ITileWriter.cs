/// <summary>
/// Writes tiles of a region using color maps and source and target buffers.
/// </summary>
internal interface ITileWriter
{
    void WriteTiles(BlockRegion region, ColorMap2[] maps, ColorBuffer source, ColorBuffer target);
}
