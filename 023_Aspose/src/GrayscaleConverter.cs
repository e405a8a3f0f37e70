/// <summary>
/// Turns rows of four-byte pixels, read as blue, green and red with the fourth byte skipped, into
/// one grey byte per pixel using weights 0.2126, 0.7152 and 0.0722. Source rows start at
/// sourceOffset plus row times the inherited u, and destination rows step by destinationStride. For
/// example, pure red 255 gives 54.2, which truncates to 54.
/// </summary>
internal sealed class GrayscaleConverter : PixelConverter4
{
    public GrayscaleConverter()
    {
    }

    protected override void ConvertPixels(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; ++row)
        {
            int rowStart = sourceOffset + this.u * row;
            int destIndex = row * destinationStride + destinationOffset;
            int srcIndex = rowStart;

            for (int column = 0; column < width; ++column)
            {
                byte blue = source[srcIndex++];
                byte green = source[srcIndex++];
                byte red = source[srcIndex++];
                srcIndex++;
                destination[destIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
            }
        }
    }
}
