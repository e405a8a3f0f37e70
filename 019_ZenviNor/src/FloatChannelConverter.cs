internal sealed class FloatChannelConverter : PixelRowWriter
{
    /// <summary>
    /// Reads one 4-byte float per pixel, columns pixels of each of the rows, from sourceOffset and
    /// one source row stride apart.
    /// </summary>
    protected override void ConvertFloatToRgb(byte[] source, int sourceOffset, int startBit, int columns, int rows, byte[] destination, int destOffset, int destStride)
    {
        for (int row = 0; row < rows; row++)
        {
            int destPosition = row * destStride + destOffset;
            int position = sourceOffset + TargetStride * row;
            for (int x = 0; x < columns; x++, position += 4)
            {
                // The float is cast straight to byte, so the first channel takes its truncated
                // value; the other two are fixed at 128.
                destination[destPosition] = (byte)System.BitConverter.ToSingle(source, position);
                destination[destPosition + 1] = 128;
                destination[destPosition + 2] = 128;
                destPosition += 3;
            }
        }
    }
}
