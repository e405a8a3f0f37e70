/// <summary>
/// Expands gray samples into gray and opaque alpha pairs.
/// </summary>
internal sealed class GrayToGrayAlphaConverter : PixelConverterBase
{
    protected override void ConvertRow(
        byte[] source,
        int sourceOffset,
        int x,
        int y,
        int width,
        byte[] destination,
        int destinationOffset,
        int destinationLength)
    {
        // The base passes the row width in pixels as y and the row count as width. Each row is read
        // at the source offset, rows rowStride bytes apart, and written at the destination offset,
        // rows destinationLength bytes apart.
        for (int row = 0; row < width; row++)
        {
            int target = row * destinationLength + destinationOffset;
            int i = sourceOffset + rowStride * row;
            for (int column = 0; column < y; column++, i++)
            {
                destination[target] = source[i];
                // Gray samples carry no alpha, so every pixel is made fully opaque.
                destination[target + 1] = 255;
                target += 2;
            }
        }
    }
}
