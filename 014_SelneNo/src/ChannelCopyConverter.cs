/// <summary>
/// Repacks 4-byte source pixels into 3-byte destination pixels, copying the first three bytes in
/// their own order and dropping the fourth.
/// </summary>
internal sealed class ChannelCopyConverter : PixelConverterBase
{
    protected override void ConvertRowsCopyingChannels(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            // Each row is addressed on its own, amwt bytes apart in the source and
            // destinationStride apart in the destination, so row padding is never copied.
            int sourceIndex = sourceOffset + amwt * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex++];
                sourceIndex++;
                destination[destinationIndex++] = first;
                destination[destinationIndex++] = second;
                destination[destinationIndex++] = third;
            }
        }
    }
}
