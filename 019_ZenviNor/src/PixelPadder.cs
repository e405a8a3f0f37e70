internal sealed class PixelPadder : PixelConverter
{
    /// <summary>
    /// Each grey byte becomes a grey byte followed by an opaque alpha of 255. Each row is read at
    /// the source offset and stride and written at the destination offset and stride.
    /// </summary>
    protected override void InterleaveOpaqueAlpha(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int index = sourceOffset + SourceStride * row;
            int target = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; column++)
            {
                destination[target] = source[index];
                destination[target + 1] = 255;
                target += 2;
                index++;
            }
        }
    }
}
