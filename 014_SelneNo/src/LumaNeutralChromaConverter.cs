internal sealed class LumaNeutralChromaConverter : RowConverterBase
{
    protected override void ConvertPixelRows(byte[] bytes, int xStart, int pixelsInBlock, int width, int blockHeight, byte[] values, int offset, int stride)
    {
        // Starts at index 0 and walks the whole bytes array, ignoring xStart, offset, stride and
        // blockHeight; values must hold three bytes per input byte.
        int indexValue = 0;
        for (int indexBytes = 0; indexBytes < bytes.Length; indexBytes++)
        {
            byte b = bytes[indexBytes];
            values[indexValue++] = b;
            // 128 is the neutral chroma value, so each pixel keeps only its luma.
            values[indexValue++] = 128;
            values[indexValue++] = 128;
        }
    }
}
