/// <summary>
/// Converts 3-byte source pixels, stored blue, green, red, into one luma byte per pixel.
/// </summary>
internal sealed class GrayscaleRowConverter : PixelConverterBase
{
    protected override void ConvertRow(byte[] srcBuffer, int srcStrideOffset, int srcStride, int width, int height, byte[] dstUpdateData, int dstStrideOffset, int dstStride)
    {
        {
            for (int y = 0; y < height; y++)
            {
                int srcOffset, dstOffset;
                // Each row starts at srcStrideOffset plus y times rowStride, then advances 3
                // source bytes and 1 destination byte per pixel.
                int srcSourceOffset = srcStrideOffset + rowStride * y;
                dstOffset = y * dstStride + dstStrideOffset;
                srcOffset = srcSourceOffset;
                for (int x = 0; x < width; x++)
                {
                    byte blue_p = srcBuffer[srcOffset++];
                    byte green_p = srcBuffer[srcOffset++];
                    byte red_p = srcBuffer[srcOffset++];
                    // The weights sum to 1, so white gives 255. The cast truncates, so pure green
                    // 255 gives 182.
                    dstUpdateData[dstOffset++] = (byte)(0.2126 * red_p + 0.7152 * green_p + 0.0722 * blue_p);
                }
            }
        }
    }
}
