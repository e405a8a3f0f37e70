/// <summary>
/// TIFF/JPEG gray scale Exporter
/// </summary>
internal sealed class GrayConverterSkip : PixelRowConverter3
{
    /// <summary>
    /// Each source pixel spans four bytes: blue, green and red are weighted 0.0722, 0.7152 and
    /// 0.2126, and the fourth byte is stepped over unread. One truncated gray byte is written per
    /// pixel, so pure blue 255, 0, 0 gives 18.
    /// </summary>
    protected override void ConvertToGray(byte[] sourceArgbs, int sourceIndex, int sourceStride, int pixelsPerLine, int linesPerBlock, byte[] destinationArgbs, int destinationIndex, int destinationStride)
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
                argb++;

                destinationArgbs[destinationOffset++] = (byte)((0.2126 * red) + (0.7152 * green) + (0.0722 * blue));
            }
        }
    }
}
