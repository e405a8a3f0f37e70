/// <summary>
/// Acts as a row renderer with a unit size of 6 bytes that hands region mapping and int packing to
/// a new RgbPixelWriter per call, and turns long values into a byte block through WriteBlock.
/// </summary>
internal sealed class LongEncoder : RowRenderer
{
    public LongEncoder(IProcessor processor) : base(processor)
    {
    }

    public override int UnitSize() => 6;

    public override void MapRegion(ImageRegion region, int[] values, Extent source, Extent target)
    {
        new RgbPixelWriter(hat).MapRegion(region, values, source, target);
    }

    public override void PackInts(int[] values, int valueOffset, byte[] buffer, int bufferOffset, int count)
    {
        new RgbPixelWriter(hat).PackInts(values, valueOffset, buffer, bufferOffset, count);
    }

    protected override byte[] ToBlock(long[] values)
    {
        int count = values.Length;
        // For 4 values this requests 4 * 3 * 2 = 24 bytes, which is 6 per value and matches
        // UnitSize.
        byte[] buffer = this.c.c(count * 3 * 2);
        WriteBlock(values, 0, buffer, 0, count);
        return buffer;
    }
}
