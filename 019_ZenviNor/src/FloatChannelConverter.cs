internal sealed class FloatChannelConverter : PixelRowWriter
{
    /// <summary>
    /// Reads one 4-byte float per pixel over the whole source array, ignoring offsets and row
    /// counts.
    /// </summary>
    protected override void ConvertFloatToRgb(byte[] source, int sourceOffset, int startBit, int columns, int rows, byte[] destination, int destOffset, int destStride)
    {
        int destPosition = 0;
        for (int position = 0; position < source.Length; position += 4)
        {
            // The float is cast straight to byte, so the first channel takes its truncated value;
            // the other two are fixed at 128.
            destination[destPosition] = (byte)System.BitConverter.ToSingle(source, position);
            destination[destPosition + 1] = 128;
            destination[destPosition + 2] = 128;
            destPosition += 3;
        }
    }
}
