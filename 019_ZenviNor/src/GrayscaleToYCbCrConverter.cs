/// <summary>
/// Copies each gray source byte as Y and writes 128 for both chroma bytes, which is neutral chroma
/// in 8-bit YCbCr, so every pixel takes three destination bytes. Rows start at sourceOffset +
/// SourceStride·row in the source and at destinationOffset + row·destinationStride in the
/// destination.
/// </summary>
internal sealed class GrayscaleToYCbCrConverter : FloatConverterBase
{
    public GrayscaleToYCbCrConverter() { }

    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + SourceStride * row;
            int target = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                destination[target++] = source[rowStart + x];
                destination[target++] = 128;
                destination[target++] = 128;
            }
        }
    }
}
