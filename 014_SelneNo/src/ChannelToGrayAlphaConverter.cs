/// <summary>
/// Keeps the first byte of every 3-byte pixel and adds an opaque alpha. The whole source array is
/// processed, ignoring width, height and the offsets.
/// </summary>
internal sealed class ChannelToGrayAlphaConverter : PixelConverterBase
{
    protected override void ConvertPixels(byte[] source, int sourceOffset, int sourceX, int width, int height,
        byte[] destination, int destinationOffset, int destinationStride)
    {
        int destinationIndex = 0;
        for (int sourceIndex = 0; sourceIndex < source.Length; sourceIndex += 3)
        {
            destination[destinationIndex] = source[sourceIndex];
            destination[destinationIndex + 1] = 255;
            destinationIndex += 2;
        }
    }
}
