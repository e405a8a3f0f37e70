/// <summary>
/// Reports four samples per pixel and converts a row of ints into a byte array of four bytes per
/// element, filled by PackSamples.
/// </summary>
internal sealed class ByteArrayEncoder : ScanlineDecoder
{
    public ByteArrayEncoder(ByteSink family)
        : base(family)
    {
    }

    public override int GetSamplesPerPixel()
    {
        return 4;
    }

    protected override byte[] ConvertToBytes(int[] array)
    {
        int length = array.Length;
        byte[] bytes = rowBuffer.c(length * 4);
        PackSamples(array, 0, bytes, 0, length);
        return bytes;
    }
}
