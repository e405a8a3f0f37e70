/// <summary>
/// Repacks 4-byte pixels into 3-byte pixels, dropping each fourth byte and swapping the first and
/// third bytes, so B,G,R,X becomes R,G,B. Destination rows start at row * destinationStride +
/// destinationOffset, and source rows step by the inherited field u.
/// </summary>
internal sealed class BgrxToRgbConverter : PixelConverter4
{
    public BgrxToRgbConverter()
    {
    }

    protected override void ConvertPixels(byte[] source, int sourceOffset, int sourceStride, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + this.u * row;
            int target = (row * destinationStride) + destinationOffset;
            int position = rowStart;
            for (int column = 0; column < width; column++)
            {
                byte first = source[position++];
                byte second = source[position++];
                byte third = source[position++];
                position++;
                destination[target++] = third;
                destination[target++] = second;
                destination[target++] = first;
            }
        }
    }
}
