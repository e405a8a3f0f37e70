/// <summary>
/// Copies each even-indexed byte of the whole source array, in order, into consecutive destination
/// bytes starting at index 0.
/// </summary>
internal sealed class ChannelDecimator : PixelFormatConverter
{
    protected override void DecimateChannels(byte[] source, int sourceOffset, int startBit, int columns, int rows, byte[] destination, int destOffset, int destStride)
    {
        int destPosition = 0;
        for (int position = 0; position < source.Length; position += 2)
        {
            destination[destPosition] = source[position];
            destPosition++;
        }
    }
}
