/// <summary>
/// TIFF/JPEG gray scale Exporter
/// </summary>
internal sealed class RgbToGrayConverter : PixelRowConverter3
{
    /// <summary>
    /// Reads three bytes per pixel as blue, green and red and writes a pair of bytes: the truncated
    /// Rec. 709 luma, then a constant 255. Destination rows hold 2 * pixelsPerLine bytes, and white
    /// gives 255, 255 while black gives 0, 255.
    /// </summary>
    protected override void ConvertRgbToGray(byte[] sourceArgbs, int sourceIndex, int sourceStride, int pixelsPerLine, int linesPerBlock, byte[] destinationArgbs, int destinationIndex, int destinationStride)
    {
        int destinationOffset = default;
        for (int y = 0; y < linesPerBlock; y++)
        {
            int sourceOffset = sourceIndex + TargetStride * y;
            destinationOffset = y * destinationStride + destinationIndex;
            var argb = sourceOffset;
            for (int x = 0; x < pixelsPerLine; x++)
            {
                byte blue = sourceArgbs[argb++];
                byte green = sourceArgbs[argb++];
                byte red = sourceArgbs[argb++];

                destinationArgbs[destinationOffset++] = (byte)((0.2126 * red) + (0.7152 * green) + (0.0722 * blue));
                destinationArgbs[destinationOffset++] = 255;
            }
        }
    }
}
