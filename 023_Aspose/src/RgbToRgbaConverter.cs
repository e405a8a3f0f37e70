/// <summary>
/// Expands 3-byte pixels to 4-byte ones over a block of rows, copying the three bytes in order and
/// setting the fourth to 255. Source rows begin base.u bytes apart from sourceOffset, and
/// destination rows begin destinationStride apart from destinationOffset, so either side may have
/// bytes past width pixels.
/// </summary>
internal sealed class RgbToRgbaConverter : PixelConverter4
{
    public RgbToRgbaConverter()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int x, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + base.u * row;
            int target = row * destinationStride + destinationOffset;
            int position = rowStart;
            for (int column = 0; column < width; column++)
            {
                byte red = source[position++];
                byte green = source[position++];
                byte blue = source[position++];
                destination[target++] = red;
                destination[target++] = green;
                destination[target++] = blue;
                destination[target++] = byte.MaxValue;
            }
        }
    }
}
