/*
 * Reverses the byte order inside every three-byte pixel of each row, copying from a strided source
 * buffer into a destination buffer that has its own offset and stride.
 */
#pragma warning disable


/// <summary>
/// Swaps the first and third byte of 24-bit pixels.
/// </summary>
internal sealed class BgrToRgbConverter2 : FloatConverterBase
{
    public BgrToRgbConverter2()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        // SourceStride is read once; each row starts stride times y bytes past sourceOffset, and
        // width only limits how many 3-byte pixels are copied, so any row padding is skipped.
        int stride = SourceStride;
        for (int y = 0; y < height; y++)
        {
            int sourceIndex = sourceOffset + stride * y;
            int destinationIndex = y * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex++];
                // Example: source bytes 10, 20, 30 are written as 30, 20, 10, with the middle byte
                // unchanged.
                destination[destinationIndex++] = third;
                destination[destinationIndex++] = second;
                destination[destinationIndex++] = first;
            }
        }
    }
}
