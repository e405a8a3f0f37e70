using System;

internal sealed class FirstChannelExtractor : PixelConverter
{
    public FirstChannelExtractor()
    {
    }

    protected override void __n99bc78803c6204bdee9460bf(byte[] source, Int32 sourceOffset, Int32 sourceLength, Int32 width, Int32 height, byte[] destination, Int32 destinationOffset, Int32 destinationStride)
    {
        Int32 target = 0;
        // Every third byte of the whole source array is copied from index zero, giving one output
        // byte per pixel.
        for (int index = 0; index < source.Length; index += 3)
        {
            destination[target++] = source[index];
        }
    }
}
