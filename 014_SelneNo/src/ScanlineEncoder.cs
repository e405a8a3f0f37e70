/// <summary>
/// Reports six channels and hands pixel processing and row conversion to a new
/// Int32ArrayConverter2, built from RawDataLoader on each call.
/// </summary>
internal sealed class ScanlineEncoder : PartialPixelLoader7
{
    public override int ChannelCount()
    {
        return 6;
    }

    public override void Process(SelneNo.Rectangle rectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end)
    {
        Int32ArrayConverter2 converter = new Int32ArrayConverter2(RawDataLoader);
        converter.Process(rectangle, pixels, start, end);
    }

    public override void ConvertRowInto(int[] source, int sourceIndex, byte[] destination, int destinationIndex, int count)
    {
        Int32ArrayConverter2 converter = new Int32ArrayConverter2(RawDataLoader);
        converter.ConvertRowInto(source, sourceIndex, destination, destinationIndex, count);
    }

    protected override byte[] ConvertLongsToBytes(long[] values)
    {
        int count = values.Length;
        // The buffer holds count * 3 * 2 bytes, so four values get a 24-byte buffer, which CopyRow
        // fills from index 0.
        byte[] result = BufferPool.GetBuffer(count * 3 * 2);
        CopyRow(values, 0, result, 0, count);
        return result;
    }
}
