/// <summary>
/// TIFF/JPEG 24 bit pixel exporter.
/// </summary>
internal sealed class BgrSwapConverter : PixelRowConverter3
{
    /// <summary>
    /// Reverses the byte order of each 3-byte pixel: the source is read as blue, green, red and
    /// written as red, green, blue, so source bytes 10, 20, 30 become 30, 20, 10. Source rows step
    /// by TargetStride, destination rows by destinationStride, and each row gets 3 * pixelsPerLine
    /// bytes.
    /// </summary>
    protected override void SwapChannels(byte[] sourceArgbs, int sourceIndex, int sourceStride, int pixelsPerLine, int linesPerBlock, byte[] destinationArgbs, int destinationIndex, int destinationStride)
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

                destinationArgbs[destinationOffset++] = red;
                destinationArgbs[destinationOffset++] = green;
                destinationArgbs[destinationOffset++] = blue;
            }
        }
    }
}
