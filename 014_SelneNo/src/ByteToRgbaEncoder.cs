/// <summary>
/// Expands every second source byte into an opaque grey RGBA pixel.
/// </summary>
internal sealed class ByteToRgbaEncoder : RowConverterBase
{
    /// <summary>
    /// Each pixel reads one source byte, skips the next, and writes that byte three times followed
    /// by 255, so one two-byte source pixel becomes four destination bytes.
    /// </summary>
    protected override void EncodeRow(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            // Both rows restart at their own stride offsets, so any padding at the end of a row is
            // skipped in either buffer.
            int position = sourceOffset + sourceStride * row;
            int target = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                byte value = source[position];
                destination[target++] = value;
                destination[target++] = value;
                destination[target++] = value;
                destination[target++] = 255;
                position += 2;
            }
        }
    }
}
