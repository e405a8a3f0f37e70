/// <summary>
/// Reports four channels. ConvertRow turns an int row into a BufferPool buffer of four bytes per
/// value, filled by ConvertRowInto.
/// </summary>
internal sealed class Int32ArrayConverter : PixelLoaderBase2
{
    public override int ChannelCount()
    {
        return 4;
    }

    protected override byte[] ConvertRow(int[] source)
    {
        int length = source.Length;
        var result = BufferPool.Rent(length * sizeof(int));
        ConvertRowInto(source, 0, result, 0, length);
        return result;
    }
}
