/// <summary>
/// Represents TIFF image GIF RGB-palette exporter and for files there pixels argb array passed as parameter exporter.
/// </summary>
internal sealed class AlphaDropConverter : PixelRowConverter3
{
    /// <summary>
    /// Copies each 4-byte source pixel into a 3-byte destination pixel, keeping blue, green and red
    /// in their order and dropping the fourth byte. Source rows start TargetStride bytes apart and
    /// destination rows destinationStride apart, so pixel 2 of row 1 is read from sourceIndex +
    /// TargetStride + 8.
    /// </summary>
    protected override void DropAlphaChannel(byte[] sourceArgbs, int sourceIndex, int sourceStride, int pixelsPerLine, int linesPerBlock, byte[] destinationArgbs, int destinationIndex, int destinationStride)
    {
        int destinationOffset;
        for (int y = 0; y < linesPerBlock; y++)
        {
            int sourceOffset = sourceIndex + TargetStride * y;
            destinationOffset = y * destinationStride + destinationIndex;
            for (int x = 0; x < pixelsPerLine; x++)
            {
                int index = x * 4 + sourceOffset;
                var blue = sourceArgbs[index++];
                var green = sourceArgbs[index++];
                var red = sourceArgbs[index];
                destinationArgbs[destinationOffset++] = blue;
                destinationArgbs[destinationOffset++] = green;
                destinationArgbs[destinationOffset++] = red;
            }
        }
    }
}
