internal sealed class LumaNeutralChromaConverter : RowConverterBase
{
    protected override void ConvertPixelRows(byte[] bytes, int xStart, int pixelsInBlock, int width, int blockHeight, byte[] values, int offset, int stride)
    {
        // Each row is read from xStart and the source row stride and written at offset and stride;
        // values gets three bytes per input byte.
        for (int y = 0; y < blockHeight; y++)
        {
            int indexBytes = xStart + this.bjjh * y;
            int indexValue = y * stride + offset;
            for (int x = 0; x < width; x++, indexBytes++)
            {
                byte b = bytes[indexBytes];
                values[indexValue++] = b;
                // 128 is the neutral chroma value, so each pixel keeps only its luma.
                values[indexValue++] = 128;
                values[indexValue++] = 128;
            }
        }
    }
}
