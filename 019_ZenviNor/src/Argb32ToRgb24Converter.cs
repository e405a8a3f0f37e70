/// <summary>
/// Packs four-byte pixels into three-byte pixels. For each pixel it copies the first three source
/// bytes to the destination in the same order and drops the fourth.
/// </summary>
internal sealed class Argb32ToRgb24Converter : FloatConverterBase
{
    public Argb32ToRgb24Converter()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + SourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                // Source pixels sit four bytes apart from the row start, while the destination
                // index advances three bytes per pixel.
                int sourceIndex = x * 4 + rowStart;
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex];
                destination[destinationIndex++] = first;
                destination[destinationIndex++] = second;
                destination[destinationIndex++] = third;
            }
        }
    }
}
