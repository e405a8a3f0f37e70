/// <summary>
/// Index writer that writes rows of a region with offsets and color buffers.
/// </summary>
internal interface IRowWriter : IIndexWriter
{
    void WriteRow(BlockRegion region, long[] offsets, ColorBuffer source, ColorBuffer target);
}
