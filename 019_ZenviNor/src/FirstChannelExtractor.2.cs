using System;

internal sealed class FirstChannelExtractor : PixelConverter
{
    public FirstChannelExtractor()
    {
    }

    protected override void __n99bc78803c6204bdee9460bf(byte[] source, Int32 sourceOffset, Int32 sourceLength, Int32 width, Int32 height, byte[] destination, Int32 destinationOffset, Int32 destinationStride)
    {
        // The first byte of each three-byte pixel in every source row is copied, giving one output
        // byte per pixel at the destination row position.
        for (int row = 0; row < height; row++)
        {
            Int32 index = sourceOffset + axfz * row;
            Int32 target = destinationOffset + row * destinationStride;
            for (int column = 0; column < width; column++)
            {
                destination[target++] = source[index];
                index += 3;
            }
        }
    }
}
